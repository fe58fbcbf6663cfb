/*
 * Local reminders for waste pickups are scheduled here. The selected profile's calendar is read,
 * grouped into pickup days with their waste names, and one notification is queued per day for the
 * evening before, at the chosen hour. The enabled flag, the hour index and the count of queued
 * notifications are kept in vmSettings of the shared cWelnofenViewModel. Setting either choice
 * calls RefreshNotifiche, which first cancels the previous batch by its stored count and then
 * schedules a new one. Storing that count is what lets the next refresh remove exactly the codes
 * it created.
 */
using System;
using System.Collections.Generic;
using BaseLib.Database;
using UtilityLib.General;
using UtilityLib.ViewModel;

namespace BaseLib.ViewModel
{
    /// <summary>
    /// Notifiche locali dei ritiri: una per ogni giorno di raccolta del profilo selezionato, la
    /// sera prima all'ora scelta. Le scelte restano nei settings del view model.
    /// </summary>
    public class cVmNotifiche : cVmBaseClass
    {
        private const string _keyAbilitate = "notificheAbilitate";
        private const string _keyOraIndex = "notificheOraIndex";
        private const string _keyNumero = "notificheNumero";

        // Ore proposte per la notifica della sera prima
        private readonly int[] _lstOre = { 18, 19, 20, 21, 22 };
        /// <summary>
        /// Index into _lstOre, so the default hour is 20.
        /// </summary>
        private const int _oraIndexDefault = 2;

        #region Instance

        private static cVmNotifiche instance;

        /// <summary>
        /// The base class receives the shared cWelnofenViewModel, whose settings and notification
        /// services every member here uses.
        /// </summary>
        private cVmNotifiche() : base(cWelnofenViewModel.Instance)
        {
        }

        public static cVmNotifiche Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new cVmNotifiche();
                }
                return instance;
            }
        }
        #endregion

        public List<string> lstOrariStr
        {
            get
            {
                List<string> lLista = new List<string>();
                foreach (int lOra in _lstOre)
                {
                    // Format "00" pads to two digits, giving "18:00" to "22:00" in the same order
                    // as _lstOre, so a list position is a valid NotificheOraIndex.
                    lLista.Add(lOra.ToString("00") + ":00");
                }
                return lLista;
            }
        }

        public bool NotificheAbilitate
        {
            get
            {
                return cWelnofenViewModel.Instance.vmSettings.GetSettingBool(_keyAbilitate);
            }
            set
            {
                cWelnofenViewModel.Instance.vmSettings.SetSettingBool(_keyAbilitate, value);
                // Rescheduling at once means switching off cancels pending reminders and switching
                // on queues them.
                RefreshNotifiche();
            }
        }

        /// <summary>
        /// Indice in lstOrariStr; senza una scelta salvata vale l'ora di default.
        /// </summary>
        public int NotificheOraIndex
        {
            get
            {
                int lIndex = _oraIndexDefault;
                // With no saved choice the default is kept, rather than whatever GetSettingInt
                // gives for a missing key.
                if (cWelnofenViewModel.Instance.vmSettings.Contains(_keyOraIndex))
                    lIndex = cWelnofenViewModel.Instance.vmSettings.GetSettingInt(_keyOraIndex);

                return lIndex;
            }
            set
            {
                cWelnofenViewModel.Instance.vmSettings.SetSettingInt(_keyOraIndex, value);
                // Pending reminders move to the new hour.
                RefreshNotifiche();
            }
        }

        public string getStatoNotifiche()
        {
            if (NotificheAbilitate)
                return "Notifiche attive";
            else
                return "Notifiche disattivate";
        }

        public string getSpiegazioneNotifiche()
        {
            if (NotificheAbilitate)
                return "La sera prima di ogni giorno di raccolta del profilo selezionato riceverai una notifica con i rifiuti da esporre, all'orario scelto.";
            else
                return "Attiva le notifiche per ricevere, la sera prima di ogni giorno di raccolta del profilo selezionato, un promemoria con i rifiuti da esporre.";
        }

        /// <summary>
        /// Toglie le notifiche programmate prima (codici da 1 a N, N salvato nei settings) e, con
        /// le notifiche attive e un profilo selezionato, ne programma una per ogni prossimo giorno
        /// di raccolta del calendario, con i codici da 1 in avanti.
        /// </summary>
        public void RefreshNotifiche()
        {
            cWelnofenViewModel lModel = cWelnofenViewModel.Instance;

            // The previous refresh queued codes 1 to lNumero, so this count is all that is needed
            // to cancel them.
            int lNumero = lModel.vmSettings.GetSettingInt(_keyNumero);
            if (lNumero > 0)
                lModel.vmLocalNotification.deleteAllLocalNotifications(lNumero);
            // The count is reset before the early returns, so a disabled or profile-less refresh
            // leaves it matching the zero reminders queued.
            lModel.vmSettings.SetSettingInt(_keyNumero, 0);

            if (!NotificheAbilitate)
                return;

            cUtente lProfilo = lModel.ProfiloSelezionato;
            if (lProfilo == null)
                return;

            string lErrore;
            List<cCalendario> lstCalendario = lModel.getCalendario("", out lErrore);

            // Un giorno di raccolta per notifica, con i nomi dei rifiuti di quel giorno
            List<DateTime> lstGiorni = new List<DateTime>();
            // The list keeps days in first-seen order, and the dictionary gathers each day's
            // distinct waste names. For example, three entries on one date for "Carta", "Vetro"
            // and "Carta" give one day with "Carta, Vetro".
            Dictionary<DateTime, List<string>> lRifiutiGiorno = new Dictionary<DateTime, List<string>>();
            foreach (cCalendario lRitiro in lstCalendario)
            {
                // .Date drops the time, so entries on the same date with different times fall into
                // one day.
                DateTime lGiorno = Convert.ToDateTime(lRitiro.DATA_RACCOLTA).Date;
                string lDescrizione = lModel.getRifiutoInfo(lRitiro.RIFIUTO).descrizione;
                if (!lRifiutiGiorno.ContainsKey(lGiorno))
                {
                    lstGiorni.Add(lGiorno);
                    lRifiutiGiorno[lGiorno] = new List<string>();
                }
                if (!lRifiutiGiorno[lGiorno].Contains(lDescrizione))
                    lRifiutiGiorno[lGiorno].Add(lDescrizione);
            }

            List<localNotification> lstNotifiche = new List<localNotification>();
            int lOra = _lstOre[NotificheOraIndex];
            foreach (DateTime lGiorno in lstGiorni)
            {
                // A pickup on the 10th with index 2 gives an alarm on the 9th at 20:00.
                DateTime lAllarme = lGiorno.AddDays(-1).AddHours(lOra);
                // Alarms already past are skipped, including tomorrow's pickup once tonight's hour
                // has gone.
                if (lAllarme <= DateTime.Now)
                    continue;

                localNotification lNotifica = new localNotification();
                // The code is taken from the list count rather than the day position, so codes
                // stay consecutive, 1 to N, even when days are skipped. That is what the next
                // refresh's deletion by count needs. AlarmReceiver parses this code as an int.
                lNotifica.Code = (lstNotifiche.Count + 1).ToString();
                lNotifica.AlarmDate = lAllarme;
                lNotifica.Body = "Domani ritiro di: " + string.Join(", ", lRifiutiGiorno[lGiorno]) + ". Puoi esporre i rifiuti entro le 24 di oggi.";
                lstNotifiche.Add(lNotifica);
            }

            if (lstNotifiche.Count > 0)
                lModel.vmLocalNotification.addLocalNotifications(lstNotifiche);
            // Zero when nothing was queued, so the next refresh deletes nothing.
            lModel.vmSettings.SetSettingInt(_keyNumero, lstNotifiche.Count);
        }
    }
}
