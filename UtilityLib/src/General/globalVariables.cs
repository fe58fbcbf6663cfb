namespace UtilityLib.General
{
    public enum baseScreenType
    {
        /// <summary>
        /// Screen inside the main menu.
        /// </summary>
        mainScreen,//dentro il menu principale
        detailScreen,//maschera di dettaglio per un oggettoControllata dalla gestione dei MENU
        overScreen,//maschera aggiunta sopra il menu
        /// <summary>
        /// Screen outside the main menu, reached by going back from the top-level screen.
        /// </summary>
        externalScreen//maschera esterna fuori dal menu principale che si apre andando indietro dalla maschera di maggior livello
    }

    public enum deviceType
    {
        iOS,
        Android,
        WPhone
    }
}
