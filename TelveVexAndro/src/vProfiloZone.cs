/*
 * Builds one labelled spinner per zone from a subzone definition passed in the launching intent,
 * preselects each spinner from a previously stored selection, and returns the current choices to
 * the caller as a single string. The raw definition is turned into a dictionary of zone names to
 * choices, and each zone's stored value is looked up through the shared view model. The result
 * string is first seeded while the spinners are built. It is then rebuilt from all spinners
 * whenever any selection changes. Both the on-screen back button and the hardware back key return
 * it with Result.Ok.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using BaseLib.ViewModel;
using System.Collections.Generic;
using UtilityLib.Andro;
using UtilityLib.General;

namespace TelveVex.Andro
{
    [Activity(Label = "Profilo Zone",
              WindowSoftInputMode = SoftInput.AdjustPan,
              ScreenOrientation = ScreenOrientation.Portrait, Exported = true)]
    public class vProfiloZone : BaseActivity
    {
        /// <summary>
        /// Maps each zone name to its spinner; every ItemSelected handler reads it to rebuild the
        /// result string.
        /// </summary>
        Dictionary<string, Spinner> _lstEditControls;
        Dictionary<string, List<string>> _subZoneDef;
        /// <summary>
        /// The result string, made of ";zone=choice" entries; it is seeded while the spinners are
        /// created and replaced on each selection change.
        /// </summary>
        string _selectedSubzone;
        LinearLayout _pnlControlli;
        public vProfiloZone() : base(cWelnofenViewModel.Instance)
        {
            _lstEditControls = new Dictionary<string, Spinner>();
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SupportActionBar.Hide();

            SetContentView(Resource.Layout.layout_profilo_zone);

            _pnlControlli = FindViewById<LinearLayout>(Resource.Id.pnlControlli);

            var btnIndietro = FindViewById<Button>(Resource.Id.btnIndietro);
            btnIndietro.SetTypeface(oAppWelnofenAppManager.Instance.fontTitle, Android.Graphics.TypefaceStyle.Normal);
            btnIndietro.Click += (sender, e) =>
            {
                var intent = new Intent(this, typeof(vProfilo));
                intent.PutExtra("selectedSubZone", _selectedSubzone);
                this.SetResult(Result.Ok, intent);
                Finish();
                OverridePendingTransition(Resource.Animation.slide_from_right, Resource.Animation.slide_to_left);

            };

            // Clears earlier state so that building the rows starts with no spinners and an empty
            // result string.
            _lstEditControls.Clear();
            _selectedSubzone = "";
            var zoneVal = this.Intent.GetStringExtra("selectedSubzone");
            var subZoneRaw = this.Intent.GetStringExtra("subzoneDef");
            _subZoneDef = cWelnofenViewModel.Instance.CreateSubZoneDictionary(subZoneRaw);

            foreach (var zoneName in _subZoneDef.Keys)
            {
                // An empty zoneStoredVal is treated below as "no stored value for this zone".
                var zoneStoredVal = cWelnofenViewModel.Instance.FindZonaValue(zoneVal, zoneName);

                LinearLayout layout = new LinearLayout(this);

                layout.Orientation = Orientation.Vertical;
                // Each zone row is 80 dp tall, converted to pixels with the screen density; for
                // example, at density 2.0 it is 160 px.
                LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, (int)(80 * Resources.DisplayMetrics.Density));
                // These margins are 2 raw pixels and are not scaled by density.
                layoutParams.TopMargin = 2;
                layoutParams.BottomMargin = 2;
                layout.LayoutParameters = layoutParams;
                _pnlControlli.AddView(layout);

                TextView lblControl = new TextView(this);
                lblControl.SetTextAppearance(this, Android.Resource.Style.TextAppearanceLarge);
                layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                lblControl.LayoutParameters = layoutParams;
                lblControl.SetTextColor(Android.Graphics.Color.Rgb(193, 193, 193));
                lblControl.Text = zoneName;
                layout.AddView(lblControl);

                Spinner spinControl = new Spinner(this);
                
                LinearLayout.LayoutParams spinParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                // Margins of 1 dp each, truncated to int; for example, 3 px at density 3.0 and 1
                // px at density 1.5.
                spinParams.BottomMargin = (int)(1 * Resources.DisplayMetrics.Density); //bottom margin    
                spinParams.TopMargin = (int)(1 * Resources.DisplayMetrics.Density); //top margin  
                spinParams.RightMargin = (int)(1 * Resources.DisplayMetrics.Density);
                spinParams.LeftMargin = (int)(1 * Resources.DisplayMetrics.Density);
                spinControl.LayoutParameters = spinParams;
                spinControl.SetBackgroundResource(Resource.Drawable.gray_border_layout);
                // Any change throws away the current string and rebuilds it from every spinner
                // registered so far, skipping spinners that have no selected item.
                spinControl.ItemSelected += (sender, e) =>
                {
                    _selectedSubzone = "";
                    foreach(var key in _lstEditControls.Keys)
                    {
                        var spin = _lstEditControls[key];
                        if (spin.SelectedItem != null)
                            _selectedSubzone += ";" + key + "=" + spin.SelectedItem.ToString();
                    }
                };
                layout.AddView(spinControl);

                var itemList = new List<cListPanelItem>();
                if (_subZoneDef[zoneName].Count > 0)
                {
                    foreach (var zone in _subZoneDef[zoneName])
                    {
                        itemList.Add(new cListPanelItem { DESCR = zone });
                    }
                }

                // With more than one choice, a "-Seleziona-" placeholder takes index 0 and a
                // missing stored value is recorded as "zone=". With a single choice and no stored
                // value, that choice is recorded directly; with no choice nothing is recorded.
                if (itemList.Count>1)
                {
                    itemList.Insert(0, new cListPanelItem { DESCR = "-Seleziona-" });
                    if (zoneStoredVal=="")
                        _selectedSubzone += ";" + zoneName + "=";
                }
                else if (zoneStoredVal == "" && itemList.Count > 0)
                    _selectedSubzone += ";" + zoneName + "=" + itemList[0].DESCR;
                

                spinControl.Adapter = new cListPanelAdapter(this, itemList);
                // Registered only after its adapter is set, so later rebuilds include this zone.
                _lstEditControls.Add(zoneName, spinControl);

                // With no stored value, the first entry is selected, which is the placeholder when
                // there are several choices; otherwise the stored value's position is used,
                // falling back to 0.
                if (zoneStoredVal=="" && itemList.Count>0)
                    spinControl.SetSelection(0);
                else
                    spinControl.SetSelection(getZoneSelectionIdx(zoneStoredVal, itemList));
            }
        }

        /// <summary>
        /// Linear search for the first item whose DESCR equals aValue; it returns 0 when nothing
        /// matches or the list is empty. Example: for "-Seleziona-", "A", "B" and value "B", the
        /// result is 2.
        /// </summary>
        private int getZoneSelectionIdx(string aValue, List<cListPanelItem> aList)
        {
            int idx = 0;
            foreach(var item in aList)
            {
                if (item.DESCR == aValue)
                    return idx;
                idx++;
            }
            return 0;
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Reports this screen to analytics each time it comes to the foreground, not only on
            // first creation.
            cWelnofenViewModel.Instance.SendAnalyticScreen("PROFILO_EDIT_ZONE");
        }

        public override void OnBackPressed()
        {
            // Returns the same result as the on-screen back button, so either way out hands back
            // the current selection.
            var intent = new Intent(this, typeof(vProfilo));
            intent.PutExtra("selectedSubZone", _selectedSubzone);
            this.SetResult(Result.Ok, intent);
            Finish();
            OverridePendingTransition(Resource.Animation.slide_from_right, Resource.Animation.slide_to_left);
        }

    }
}
