/*
 * Drives the library's view model adapters, tab managers, tutorial, image helpers, BaseActivity
 * panels, network helpers and general string and geo helpers on an emulated device.
 * AppDevice.Touch takes text commands and returns a text dump of the screen, which the tests
 * search. Most UI tests open a vOspite host through Apri, add views to its vertical panel,
 * register adapters on them, drive them with touches, and then check the dump and the callbacks
 * they recorded. The network tests talk to ServerProva, a local HttpListener that answers each
 * request through a callback and records every request body.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using BaseLib.ViewModel;
using UtilityLib.Andro;
using UtilityLib.Andro.Tabs;
using UtilityLib.General;
using UtilityLib.Network;
using UtilityLib.ViewModel;
using Xunit;
using Drawable = TelveVex.Andro.Resource.Drawable;

namespace Tests;

/// <summary>The library's parts that the app does not call (jobs 17-22), used as a caller would.</summary>
public class LibraryPartsTests
{
    /// <summary>
    /// Registers one adapter per kind of control and gives each a callback that appends to lFatti.
    /// One batch of touches then drives them all, and the final list checks both which callbacks
    /// fired and in what order.
    /// </summary>
    [Fact]
    public void View_model_adapters_drive_the_controls_of_a_screen()
    {
        using AppDevice lApp = new AppDevice();
        // Apri starts a fresh vOspite and waits for it to become the top activity, so each test
        // works on its own empty panel.
        vOspite lOspite = Apri(lApp);
        // Every callback appends here in firing order, and the whole list is compared at the end,
        // so an extra or a missing call fails the test.
        var lFatti = new List<string>();
        // Vm adds the view to the host panel, then registers it by id; the first type argument
        // chooses the adapter that is returned.
        var lLabel = lOspite.Vm<LabelModelAndro, TextView>(new TextView(lOspite));
        lLabel.SetText("Etichetta");
        // The colour is given as hex digits with no leading '#'; the dump is only checked for the
        // presence of "bg=".
        lLabel.SetBackgroundColor("FF0000");
        lLabel.SetFontType("fonts/Roboto-Medium.ttf");
        var lButton = lOspite.Vm<ButtonModelAndro, Button>(new Button(lOspite));
        lButton.CustomClick(() => lFatti.Add("primo"));
        // The second registration replaces the first: "primo" never appears in the expected list,
        // and "click" appears once.
        lButton.CustomClick(() => lFatti.Add("click"));
        var lCheck = lOspite.Vm<CheckBoxModelAndro, CheckBox>(new CheckBox(lOspite));
        // The handler reads the state through GetChecked, so the entry records the value after the
        // change: "check True".
        lCheck.CheckedChange(() => lFatti.Add("check " + lCheck.GetChecked()));
        var lText = lOspite.Vm<TextBoxModelAndro, EditText>(new EditText(lOspite));
        // The confirm action fires on the enter key sent to EditText:0, and it reads the text
        // typed just before it, giving "conferma via Roma".
        lText.SetConfirmAction(() => lFatti.Add("conferma " + lText.GetText()));
        var lSearch = lOspite.Vm<SearchBoxModelAndro, EditText>(new EditText(lOspite) { ImeOptions = ImeAction.Search });
        // The second action fires while typing: typing "vet" records "digita" once, and the enter
        // key then records "cerca vet".
        lSearch.SetSearchAction(() => lFatti.Add("cerca " + lSearch.GetText()), () => lFatti.Add("digita"));
        // The extra parameter names the drawable, which the dump shows as "ImageButton
        // [book_menu]".
        lOspite.Vm<ImageButtonModelAndro, ImageButton>(new ImageButton(lOspite), "book_menu");
        var lImage = lOspite.Vm<ImageModelAndro, ImageView>(new ImageView(lOspite), cWelnofenViewModel.Instance, "Book_Menu.PNG");
        // The image is hidden straight away; the later DoesNotContain check on "ImageView
        // [book_menu]" relies on this.
        lImage.SetVisibility(Visibility.Gone);
        var lDrop = lOspite.Vm<DropDownModelAndro, Spinner>(new Spinner(lOspite));
        // Voci pairs its arguments into ID and DESCR: A/Uno and B/Due.
        lDrop.SetDataset(Voci("A", "Uno", "B", "Due"));
        lDrop.SetItemSelectedCallbackAction(aID => lFatti.Add("scelto " + aID));
        // The lowercase "b" still selects the item whose ID is "B". The callback records "scelto
        // B" and the spinner shows "Due". This entry comes first because it fires before any
        // touch.
        lDrop.SetValue("b");
        var lWeb = new WebView(lOspite);
        // SetHtml loads the markup into the WebView, and the test reads it back through lWeb.Data.
        lOspite.Vm<WebModelAndro, WebView>(lWeb).SetHtml("<b>Ciao</b>");
        var lList = new ListView(lOspite);
        // The table adapter works through these callbacks: each dataset set builds a new list
        // adapter, and a selection records the position and description.
        var lMetodi = new TableModelMethod<cListPanelItem> { CallbackSetDataset = aDati => lList.Adapter = new cListPanelAdapter(lOspite, aDati),
            CallbackSelected = (aPos, aItem) => lFatti.Add("riga " + aPos + " " + aItem.DESCR) };
        // The table adapter is generic on its item type, so it is registered directly with three
        // type arguments rather than through Vm.
        var lTable = cVmControlsUtil.RegistraControlloViewModel<TableModelAndro<cListPanelItem>, ListView, cListPanelItem>(lOspite.Aggiungi(lList).Id, lOspite, null, lMetodi);
        List<cListPanelItem> lVoci = Voci("1", "Carta");
        // The adapter receives the same list object that is extended below, which is why
        // refreshDataset can show the added row.
        lTable.SetDataset(lVoci);
        lTable.SetClickAction((aPos, aItem) => lFatti.Add("azione " + aItem.ID));
        // The list is first shown with a single row.
        lApp.Touch("show");
        lVoci.AddRange(Voci("2", "Vetro"));
        // After AddRange the list holds two rows, so "item ListView 1" later hits "Vetro". It
        // fires the selection callback and then the click action: "riga 1 Vetro", then "azione 2".
        lTable.refreshDataset();
        // A disabled dropdown appears in the dump as "Spinner \"Due\" (disabled)".
        lDrop.SetEnabled(false);
        var lMappa = new vBaseMapSherlock(false, false, (s, e) => { }, null, 13f);
        lOspite.SupportFragmentManager.BeginTransaction().Add(lOspite.Aggiungi(new FrameLayout(lOspite)).Id, lMappa).Commit();
        // The committed map fragment is shown once before MapModelAndro places its pin; the pin
        // title later appears in the dump.
        lApp.Touch("show");
        new MapModelAndro(lMappa, lOspite).SetUpMappa(new List<cPinItem> { new cPinItem { Title = "Ecocentro Nord", Latitude = 46.1, Longitude = 11.1 } }, new PointD(46, 11));
        // The commands run in order, and one dump after all of them is returned. "EditText:0" and
        // "EditText:1" index the EditText views in the order they were added: the text box, then
        // the search box.
        string lScreen = lApp.Touch("tap Button", "check CheckBox", "type EditText:0 via Roma", "key EditText:0 enter",
            "type EditText:1 vet", "key EditText:1 enter", "item ListView 1");
        Mostra(lScreen, "TextView \"Etichetta\" bg=", "ImageButton [book_menu]", "Spinner \"Due\" (disabled)", "Ecocentro Nord");
        Assert.DoesNotContain("ImageView [book_menu]", lScreen);
        Assert.Equal("<b>Ciao</b>", lWeb.Data);
        // A second WebModelAndro on the same WebView replaces the content set by the first one.
        new WebModelAndro(lWeb, lOspite).SetHtml("<b style=\"color:#008000\">Sconto 50%</b>");
        Assert.Equal("<b style=\"color:#008000\">Sconto 50%</b>", lWeb.Data);
        Assert.Equal(new[] { "scelto B", "click", "check True", "conferma via Roma", "digita", "cerca vet", "riga 1 Vetro", "azione 2" }, lFatti);
        lButton.Enabled = false;
        // A tap on the disabled button adds nothing, so "click" is still the only such entry.
        Assert.Contains("Button (disabled)", lApp.Touch("tap Button"));
        Assert.Single(lFatti, "click");
        // A view that is exactly a TextView always gets a label adapter.
        Assert.Throws<InvalidCastException>(() => lOspite.Vm<ButtonModelAndro, TextView>(new TextView(lOspite)));
    }

    /// <summary>
    /// Checks cTabManager, which swaps fragments in a frame, and cTabManagerPager, which ties the
    /// tabs to a ViewPager.
    /// </summary>
    [Fact]
    public void Tab_managers_switch_fragments_and_pages_on_a_tab_touch()
    {
        using AppDevice lApp = new AppDevice();
        vOspite lOspite = Apri(lApp);
        TabHost lTabHost = lOspite.Aggiungi(new TabHost(lOspite));
        // The frame's id is the container where the tab fragments are placed; Schede supplies two
        // tabs.
        var lManager = new cTabManager(lOspite, lTabHost, lOspite.Aggiungi(new FrameLayout(lOspite)).Id, Schede());
        var lCambi = new List<string>();
        // The event sender is a TabInfo, and its tag is recorded. Only "due" is expected, so
        // showing the first tab at start raises no event.
        lManager.tabChangedEvent += (s, e) => lCambi.Add(((TabInfo)s).tag);
        string lScreen = lApp.Touch("show");
        // At start the first tab's fragment and its selected icon are shown.
        Mostra(lScreen, "\"Prima pagina\"", "[btnCentriSelezionato_andro]");
        // "txtTitolo:1" is the title view of the second tab.
        lScreen = lApp.Touch("tap txtTitolo:1");
        // After the switch the first icon is unselected, the second is selected, and the left
        // border shows the second tab's imgLeftSelected drawable.
        Mostra(lScreen, "[btnCentriNonSelezionato_andro]", "[btnIsoleSelezionato_andro]", "\"Seconda pagina\"", "#imgLeftBorder [gray_border_layout]");
        Assert.DoesNotContain("Prima pagina", lScreen);
        Assert.Equal(new[] { "due" }, lCambi);

        // A second host holds the pager variant, so its dump does not mix with the first manager.
        vOspite lPager = Apri(lApp);
        TabHost lTabs = lPager.Aggiungi(new TabHost(lPager));
        ViewPager lViewPager = lPager.Aggiungi(new ViewPager(lPager));
        new cTabManagerPager(lPager, lTabs, lViewPager, Schede());
        Assert.Contains("\"Prima pagina\"", lApp.Touch("show"));
        // A tap on the second tab's icon moves the pager to the second page.
        Assert.Contains("\"Seconda pagina\"", lApp.Touch("tap imgTab:1"));
        // Moving the pager in code moves the tab host back to 0 and reselects the first icon.
        lViewPager.CurrentItem = 0;
        Assert.Equal(0, lTabs.CurrentTab);
        Assert.Contains("[btnCentriSelezionato_andro]", lApp.Touch("show"));
    }

    /// <summary>
    /// Walks a two-page tutorial: the first page has two images and the second has one. Avanti and
    /// Indietro move one image at a time, while txtPage counts pages.
    /// </summary>
    [Fact]
    public void Tutorial_moves_through_its_pages_with_avanti_and_indietro()
    {
        using AppDevice lApp = new AppDevice();
        vOspite lOspite = Apri(lApp);
        bool lFine = false;
        var lPagine = new List<List<cTutorialItem>> { Pagina("Benvenuto", "Profilo"), Pagina("Calendario") };
        // The finish callback sets lFine; it must not run until Avanti is pressed on the last
        // image.
        var lTutorial = new vTutorialFragment(false, lPagine, () => lFine = true, new androDispacher(lOspite));
        lOspite.SupportFragmentManager.BeginTransaction().Add(lOspite.Aggiungi(new FrameLayout(lOspite)).Id, lTutorial).Commit();
        string lScreen = lApp.Touch("show");
        Assert.Contains("\"Benvenuto\"", lScreen);
        // The back button is absent on the very first image.
        Assert.DoesNotContain("btnIndietro", lScreen);
        lScreen = lApp.Touch("tap btnAvanti");
        Mostra(lScreen, "\"Profilo\"", "#btnIndietro");
        Assert.Contains("\"Benvenuto\"", lApp.Touch("tap btnIndietro"));
        lApp.Touch("tap btnAvanti");
        lScreen = lApp.Touch("tap btnAvanti");
        // Benvenuto, then Profilo, then Calendario: the last page shows "2 / 2", and the forward
        // button's text becomes "FINE".
        Mostra(lScreen, "#txtPage \"2 / 2\"", "#txtAvanti \"FINE\"", "\"Calendario\"");
        // Going back from the second page lands on that page's first image, "Benvenuto", and not
        // on "Profilo".
        lScreen = lApp.Touch("tap btnIndietro");
        Mostra(lScreen, "#txtPage \"1 / 2\"", "\"Benvenuto\"");
        Assert.False(lFine);
        lApp.Touch("tap btnAvanti");
        // The view created again (detach, attach): one screen per page, the shown one kept, working buttons.
        lOspite.SupportFragmentManager.BeginTransaction().Detach(lTutorial).Commit();
        // Attach creates the view again, and the shown image, Profilo, must survive it.
        lOspite.SupportFragmentManager.BeginTransaction().Attach(lTutorial).Commit();
        lScreen = lApp.Touch("show");
        Mostra(lScreen, "\"Profilo\"", "#btnIndietro");
        Assert.DoesNotContain("\"Benvenuto\"", lScreen);
        lScreen = lApp.Touch("tap btnAvanti");
        Mostra(lScreen, "#txtPage \"2 / 2\"", "#txtAvanti \"FINE\"");
        // Split yields two parts, so "Calendario" appears exactly once: recreating the view did
        // not duplicate the page screens.
        Assert.Equal(2, lScreen.Split("\"Calendario\"").Length);
        lApp.Touch("tap btnAvanti");
        // Avanti on the last image of the last page calls the finish callback.
        Assert.True(lFine);
        // Animated: a move stops the timed images of the page it leaves.
        var lPassi = new List<string>();
        // This tutorial is animated, the last argument being true. Images 0 and 1 are on page 0,
        // and images 2 and 3 are on page 1.
        var lAnimato = new cVmTutorial((p, v) => lPassi.Add("pagina " + p), (i, f) => lPassi.Add("immagine " + i),
            new List<List<cTutorialItem>> { Pagina("a", "b"), Pagina("c", "d") }, () => { }, new androDispacher(lOspite), true);
        lAnimato.SetCurrentImage(0);
        // Here Avanti moves to the next page ("pagina 1"). No "immagine 1" follows, so the timer
        // of page 0 stopped, and page 1's timer produced "immagine 3" within the sleep.
        lAnimato.Avanti();
        System.Threading.Thread.Sleep(3500);
        // The show touch lets work posted to the device run before the list is checked.
        lApp.Touch("show");
        Assert.Equal(new[] { "immagine 0", "pagina 1", "immagine 3" }, lPassi);
    }

    /// <summary>
    /// Pages of two and three images give indices 0 and 1 on page 0, and 2 to 4 on page 1. The page
    /// callback records the new page and the old one ("pagina 1&lt;0"). " prima" never appears, so
    /// the flag is false in every call here.
    /// </summary>
    [Fact]
    public void Tutorial_page_arithmetic_counts_images_across_pages()
    {
        var lPassi = new List<string>();
        int lFine = 0;
        var lPagine = new List<List<cTutorialItem>> { Pagina("a", "b"), Pagina("c", "d", "e") };
        var lTutorial = new cVmTutorial((p, v) => lPassi.Add("pagina " + p + "<" + v), (i, f) => lPassi.Add("immagine " + i + (f ? " prima" : "")),
            lPagine, () => lFine++, null, false);
        // 2 + 3 = 5 images.
        Assert.Equal(5, lTutorial.TotalImagesCount);
        // Indietro at the very start records nothing.
        lTutorial.Indietro();
        lTutorial.Avanti();
        // Image 1 to image 2 crosses onto page 1: this records "pagina 1<0" and no image entry.
        lTutorial.Avanti();
        Assert.Equal((1, 2), (lTutorial.IdxCurrentPage, lTutorial.IdxCurrentImage));
        lTutorial.SetCurrentImage(4);
        // At the last image, Avanti(true) records nothing and does not finish; the single finish
        // counted at the end shows this.
        lTutorial.Avanti(true);
        // Indietro goes from image 4 to 3: "immagine 3".
        lTutorial.Indietro();
        // Going back to page 0 records "pagina 0<1" and resets the image to 0.
        lTutorial.SetCurrentPage(0);
        Assert.Equal(new[] { "immagine 1", "pagina 1<0", "immagine 4", "immagine 3", "pagina 0<1" }, lPassi);
        Assert.Equal((0, 0), (lTutorial.IdxCurrentPage, lTutorial.IdxCurrentImage));
        // A page change lands on the page's first image.
        lTutorial.SetCurrentImage(4);
        // Image 4 lies on page 1, whose first image is 2.
        Assert.Equal(2, lTutorial.IdxCurrentImage);
        lTutorial.SetCurrentImage(4);
        lTutorial.Avanti();
        // Only the plain Avanti on image 4 finishes, so the count is 1.
        Assert.Equal(1, lFine);
    }

    /// <summary>
    /// Resizes a local PNG, recycles bitmaps, shows a custom popup, and downloads images from the
    /// local server, both blocking and with a callback.
    /// </summary>
    [Fact]
    public void Popup_rounded_image_bitmaps_and_downloads_show_on_a_screen()
    {
        // A GUID in the name keeps parallel runs from sharing the file.
        string lFile = Path.Combine(Path.GetTempPath(), "foto-" + Guid.NewGuid().ToString("N") + ".png");
        File.WriteAllBytes(lFile, Png(4000, 3000));
        using AppDevice lApp = new AppDevice();
        vOspite lOspite = Apri(lApp);
        RoundedImageView lFoto = lOspite.Aggiungi(new RoundedImageView(lOspite));
        // A 4000x3000 header resized to 800x600 shows up as "bitmap 800x600" in the dump.
        lFoto.SetImageBitmap(lFile.LoadAndResizeBitmap(800, 600));
        // The full bitmap is decoded before the file is deleted, for the popup below.
        var lBitmap = Android.Graphics.BitmapFactory.DecodeFile(lFile);
        Assert.Contains("RoundedImageView [bitmap 800x600]", lApp.Touch("show"));
        lFoto.RecycleBitmap();
        // Recycling clears the view's drawable.
        Assert.Null(lFoto.Drawable);
        lFoto.SetImageDrawable(new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Red));
        // With a colour drawable, which is not a bitmap, the test expects RecycleBitmap to return
        // without throwing.
        lFoto.RecycleBitmap();
        File.Delete(lFile);

        new cCustomDialogPopup("Avviso", "Raccolta sospesa", lBitmap, "00FF00", "000000").Show(lOspite.SupportFragmentManager, "popup");
        string lScreen = lApp.Touch("show");
        Mostra(lScreen, "-- dialog", "#customPopupTxtTitolo \"Avviso\"", "#customPopupTxtTestoCentrale \"Raccolta sospesa\"");
        // The close button dismisses the dialog.
        Assert.DoesNotContain("-- dialog", lApp.Touch("tap customPopupBtnClose"));

        // /grande serves 1000x600, /stretta serves 60x200, and any other path serves an empty body
        // with status 200.
        using var lServer = new ServerProva((r, c) => (200, r.Contains("/grande") ? Png(1000, 600) : r.Contains("/stretta") ? Png(60, 200) : new byte[0]));
        // The sample size is the shorter side over 70, whole: 600 / 70 = 8; 60 / 70 = 0 decodes as 1.
        Assert.Equal("(125, 75)", Misura(androDownloadManager.GetImageBitmapFromUrl(lServer.Url + "/grande", true)));
        // A sample size of 1 leaves 60x200 unchanged.
        Assert.Equal("(60, 200)", Misura(androDownloadManager.GetImageBitmapFromUrl(lServer.Url + "/stretta", true)));
        // An empty body decodes to null.
        Assert.Null(androDownloadManager.GetImageBitmapFromUrl(lServer.Url + "/vuota", true));
        var lEsiti = new List<string>();
        // The callback gets the bitmap and a flag that is False on success and True for the empty
        // body. The two downloads may end in either order, so the results are sorted before
        // comparing.
        androDownloadManager.GetImageBitmapFromUrlAsync(lServer.Url + "/grande", true, (b, e) => lEsiti.Add(Misura(b) + " " + e));
        androDownloadManager.GetImageBitmapFromUrlAsync(lServer.Url + "/vuota", false, (b, e) => lEsiti.Add("vuota " + e));
        lApp.Touch("wait");
        Assert.Equal(new[] { "(125, 75) False", "vuota True" }, lEsiti.OrderBy(s => s));
    }

    /// <summary>
    /// Opens a fragment in a new vOspite, then checks the no-internet panel and the blocking update
    /// panel of BaseActivity.
    /// </summary>
    [Fact]
    public void BaseActivity_opens_a_fragment_as_activity_and_shows_its_panels()
    {
        using AppDevice lApp = new AppDevice();
        vOspite lOspite = Apri(lApp);
        // The fragment class goes by its assembly-qualified name; the title and the dictionary
        // entries reach the new activity as its title and intent string extras.
        lOspite.openFragmentAsActivity(typeof(vOspite), typeof(fPrima).AssemblyQualifiedName, "Dettaglio", new Dictionary<string, string> { { "id", "7" } });
        Assert.Contains("\"Prima pagina\"", lApp.Touch("show"));
        var lAperta = (vOspite)lApp.Device.TopActivity;
        Assert.Equal(("Dettaglio", "7"), (lAperta.Title, lAperta.Intent.GetStringExtra("id")));

        int lRiprova = 0;
        lAperta.addNoInternetMessage(null, -1, "Nessuna connessione", () => lRiprova++);
        // Adding the panel twice still needs only one tap, and the retry runs once.
        lAperta.addNoInternetMessage(null, -1, "Nessuna connessione", () => lRiprova++);
        Assert.Contains("#txtTitolo \"Nessuna connessione\"", lApp.Touch("show"));
        Assert.DoesNotContain("Nessuna connessione", lApp.Touch("tap btnRefresh"));
        Assert.Equal(1, lRiprova);

        lAperta.blockViewController("Aggiorna l'app", "market://details?id=it.esempio");
        // A second call does not stack a second panel.
        lAperta.blockViewController("Aggiorna l'app", "market://details?id=it.esempio");
        Assert.Contains("#txtTitolo \"Aggiorna l'app\"", lApp.Touch("show"));
        // The store button sends a VIEW intent with the given URL, which the dump reports.
        Assert.Contains("* intent: android.intent.action.VIEW market://details?id=it.esempio", lApp.Touch("tap btnStore"));
        lApp.Touch("back");
        // With an empty title and URL, default text starting "Questa versione" is shown and there
        // is no store button.
        lOspite.blockViewController("", "");
        string lScreen = lApp.Touch("show");
        Assert.Contains("#txtTitolo \"Questa versione", lScreen);
        Assert.DoesNotContain("btnStore", lScreen);
    }

    [Fact]
    public async Task Network_helpers_talk_to_a_server_on_this_machine()
    {
        // Of the two items, only the first is expected back; the second has no title and an
        // unreadable pubDate.
        string lRss = "<rss><channel><item><title>Nuova</title><pubDate>Tue, 02 Jan 2024 10:00:00 GMT</pubDate></item><item><pubDate>ieri</pubDate></item></channel></rss>";
        using var lServer = new ServerProva((aRichiesta, aCorpo) =>
        {
            // The request arrives as "METHOD rawurl", so index 1 is the path with its query.
            string lPath = aRichiesta.Split(' ')[1];
            // A path starting /ok answers OK only when the query holds a=1&b=2. /record?id=2
            // answers an object without its closing brace, which getDatiRecordJson is still
            // expected to read. Paths starting /db answer NO for version=1 and YES for op=check;
            // any other /db path returns the new database text. /foto echoes the body back.
            string lTesto = lPath.StartsWith("/ok") ? (lPath.Contains("a=1&b=2") ? "OK" : "KO")
                : lPath == "/tabella" ? "[{\"ID\":\"1\",\"DESCR\":\"Carta\"},{\"ID\":\"2\",\"DESCR\":\"Vetro\"}]"
                : lPath == "/record?id=2" ? "{\"ID\":\"2\",\"DESCR\":\"Vetro\""
                : lPath == "/record?id=3" ? "{\"ID\":\"3\",\"DESCR\":\"Plastica\"}\n"
                : lPath == "/record?id=4" ? "[{\"ID\":\"4\",\"DESCR\":\"Umido\"}]"
                : lPath.StartsWith("/db") ? (lPath.Contains("version=1") ? "NO" : lPath.Contains("op=check") ? "YES" : "NUOVODB")
                : lPath == "/rss" ? lRss : lPath == "/foto" ? aCorpo
                : lPath == "/pin" ? "<rss><channel><item><Title>Centro</Title><Latitude>45.5</Latitude></item></channel></rss>" : null;
            // An unmatched path gets 500 for /guasto and 404 otherwise, always with an empty body.
            return (lTesto != null ? 200 : lPath == "/guasto" ? 500 : 404, Encoding.UTF8.GetBytes(lTesto ?? ""));
        });
        // The two parameters become the query a=1&b=2, so the answer is OK and the call returns
        // true.
        Assert.True(cBaseNetwork.callFunctionHTTP(lServer.Url + "/ok", new Dictionary<string, string> { { "a", "1" }, { "b", "2" } }));
        // With no parameters the body is "KO": the call returns false, yet still hands out the
        // body.
        Assert.False(cBaseNetwork.callFunctionHTTPWithResult(lServer.Url + "/ok", new Dictionary<string, string>(), out string lResult) || lResult != "KO");
        // The helper returns the body text, and its query lacks a=1&b=2, so the answer is "KO".
        Assert.Equal("KO", await cBaseNetwork.sendTokenToPushWoosh(3, "dev1", "app1", "tok", lServer.Url + "/ok"));

        Assert.True(cBaseNetwork.getDatiTabellaJson(lServer.Url + "/tabella", "", out List<cListPanelItem> lTabella, out bool lGiu));
        Assert.Equal("Carta,Vetro", string.Join(",", lTabella.Select(t => t.DESCR)));
        // A 404 returns false and leaves the server-error flag false.
        Assert.False(cBaseNetwork.getDatiTabellaJson(lServer.Url + "/manca", "", out lTabella, out lGiu) || lGiu);
        Assert.False(cBaseNetwork.getDatiTabellaJson(lServer.Url + "/guasto", "", out lTabella, out lGiu));
        // A 500 also returns false, but it sets the flag, which tells a server error apart from a
        // missing page.
        Assert.True(lGiu);
        // The second argument becomes the query, giving the path /record?id=2.
        Assert.True(cBaseNetwork.getDatiRecordJson(lServer.Url + "/record", "id=2", out cListPanelItem lRecord, out lGiu));
        Assert.Equal("Vetro", lRecord.DESCR);
        // Valid JSON is read as it is: an object ending in a newline, an array
        Assert.True(cBaseNetwork.getDatiRecordJson(lServer.Url + "/record", "id=3", out lRecord, out lGiu));
        Assert.Equal("Plastica", lRecord.DESCR);
        // The same call with a list as the out type reads a JSON array.
        Assert.True(cBaseNetwork.getDatiRecordJson(lServer.Url + "/record", "id=4", out List<cListPanelItem> lRecords, out lGiu));
        Assert.Equal("Umido", lRecords.Single().DESCR);

        // The version goes into the query: version 1 gets NO, which means not obsolete, and
        // another version gets YES on the check.
        Assert.False(cBaseNetwork.GenericIsDatabaseObsolete(lServer.Url + "/db", "1", "c"));
        Assert.True(cBaseNetwork.GenericIsDatabaseObsolete(lServer.Url + "/db", "2", "c"));
        // The body of the download comes back as bytes.
        Assert.Equal("NUOVODB", Encoding.UTF8.GetString(cBaseNetwork.GenericGetNewDatabase(lServer.Url + "/db", "2", "c", out bool lObsoleto).ToArray()));
        // Nothing listens on port 1 of the loopback address, so the call returns null and the
        // obsolete flag stays false.
        Assert.Null(cBaseNetwork.GenericGetNewDatabase("http://127.0.0.1:1/db", "2", "c", out lObsoleto));
        Assert.False(lObsoleto);

        Assert.True(cBaseNetwork.GenericSendFoto(lServer.Url + "/foto", new MemoryStream(Encoding.UTF8.GetBytes("PIXEL")), new Dictionary<string, string> { { "utente", "mario" } }));
        // The multipart body holds the form field, then a file part named foto with a numbered
        // .jpg name and type image/jpeg, then the bytes. Corpi.Last holds the latest request body.
        Assert.Matches("(?s)name=\"utente\"\r\n\r\nmario\r\n.*name=\"foto\"; filename=\"foto_\\d+\\.jpg\"\r\nContent-Type: image/jpeg\r\n\r\nPIXEL\r\n", lServer.Corpi.Last());

        // pubDate is converted to UTC before formatting.
        Assert.Equal("Nuova 02/01/2024", string.Join(",", cBaseNetwork.getCustomRssFeedList<cNotiziaProva>(lServer.Url + "/rss").Select(r => r.title + " " + r.pubDate.ToUniversalTime().ToString("dd/MM/yyyy"))));
        // A 404 feed returns null.
        Assert.Null(cBaseNetwork.getCustomRssFeedList<cNotiziaProva>(lServer.Url + "/manca"));
        // A dot decimal in the feed on a device with comma decimals
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("it-IT");
        // Under it-IT, where the decimal separator is a comma, the dot decimal from the feed must
        // still parse as 45.5.
        Assert.Equal(45.5, cBaseNetwork.getCustomRssFeedList<cPinItem>(lServer.Url + "/pin").Single().Latitude);
    }

    [Fact]
    public void ReadToEnd_reads_the_whole_stream_and_keeps_its_position()
    {
        // A buffer filled exactly, and one that grows and is trimmed
        foreach (int lSize in new[] { 4096, 5000 })
        {
            // The byte values vary along the stream, so a part that is skipped or repeated would
            // change the result.
            byte[] lDati = Enumerable.Range(0, lSize).Select(i => (byte)(i % 251)).ToArray();
            // Starting halfway, ReadToEnd must still return the whole stream from byte 0 and then
            // put the position back.
            var lStream = new MemoryStream(lDati) { Position = lSize / 2 };
            Assert.Equal(lDati, cBaseNetwork.ReadToEnd(lStream));
            Assert.Equal(lSize / 2, lStream.Position);
        }
    }

    /// <summary>
    /// Checks that GetDataFromServer repeats the fetch until checkIfSuccess holds, and sets
    /// forceRefresh when every try fails.
    /// </summary>
    [Fact]
    public void Vm_base_class_retries_the_server_until_success_then_calls_back()
    {
        using AppDevice lApp = new AppDevice();
        var lVm = new cVmProva(cWelnofenViewModel.Instance);
        int lChiamate = 0;
        bool lRichiamato = false;
        // Esito becomes true only on the second call, so the fetch runs twice, then the callback
        // runs, and forceRefresh stays false.
        lVm.Scarica(() => lVm.Esito = ++lChiamate == 2, () => lRichiamato = true);
        lApp.Touch("wait");
        Assert.Equal(2, lChiamate);
        Assert.True(lRichiamato);
        Assert.False(lVm.forceRefresh);

        var lMai = new cVmProva(cWelnofenViewModel.Instance);
        lChiamate = 0;
        // This fetch never succeeds: it runs three times in all, and then forceRefresh is set.
        lMai.Scarica(() => lChiamate++, () => { });
        lApp.Touch("wait");
        Assert.Equal(3, lChiamate);
        Assert.True(lMai.forceRefresh);

        // The stored checks read the same under a month-first culture
        System.Globalization.CultureInfo lCultura = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-US");
        try
        {
            // The first view model's flag stays false after the switch to en-US.
            Assert.False(lVm.forceRefresh);
            // Stored day-first: a day of 13 cannot be a month, so a parse that followed the
            // culture would fail.
            cWelnofenViewModel.Instance.vmSettings.SetSettingStr("lastDbUpdateCheck", "13-01-2025 08:00:00");
            Assert.Equal(new DateTime(2025, 1, 13, 8, 0, 0), cWelnofenViewModel.Instance.lastDbRefresh);
            // A last check that far back makes the shared view model ask for a refresh.
            Assert.True(cWelnofenViewModel.Instance.forceRefresh);
        }
        finally
        {
            // The culture is restored so that later tests are not affected.
            System.Globalization.CultureInfo.CurrentCulture = lCultura;
        }
    }

    [Fact]
    public void String_checks_and_general_helpers_follow_their_rules()
    {
        Assert.True("mario.rossi@comune.it".isValidMail());
        Assert.False("mario@rossi".isValidMail() || "  ".isValidMail());
        Assert.True("mario.rossi@posta.comune-esempio.info".isValidMail() && "mario@esempio.museum".isValidMail());
        Assert.False("mario@rossi.".isValidMail());
        Assert.True("!!".hasSpecialChar() && "abc!".hasSpecialChar());
        Assert.False("Via-1/2".hasSpecialChar() || "".hasSpecialChar());
        // Lowercase input is accepted; a different last character or a missing one is rejected.
        Assert.True("rssmra85t10a562s".VerificaCodiceFiscale());
        Assert.False("RSSMRA85T10A562T".VerificaCodiceFiscale() || "RSSMRA85T10A562".VerificaCodiceFiscale());
        Assert.True("07643520567".VerificaPartitaIva());
        // A different last digit, a wrong length or a letter is rejected.
        Assert.False("07643520568".VerificaPartitaIva() || "0".VerificaPartitaIva() || "0764352056A".VerificaPartitaIva());
        // Tags are removed and the text between them is kept.
        Assert.Equal("Ciao mondo", "<p>Ciao <b>mondo</b></p>".stripHtml());
        Assert.Contains("COLOR: #f00;", "x".addLinkColorAndTextJustify("#f00", "#000"));
        // The head and script contents are dropped, each paragraph becomes text followed by a
        // "\r", entities are decoded, and the trailing space is trimmed.
        Assert.Equal("Uno\r\rDue <3 (c)", GenericFunctions.StripHTML("<head><title>x</title></head><script>a()</script><p>Uno</p><p>Due &lt;3 &copy;&nbsp;</p>"));

        // When the text does not parse, these helpers return a fixed fallback: null, -1,
        // DateTime.MinValue or -1m; "12" parses to 12.
        Assert.Null("x".ObjNullIntCompare());
        Assert.Equal((-1, 12), ("x".ObjIntCompare(), "12".ObjIntCompare()));
        // This dashed form is not read, so the result is DateTime.MinValue.
        Assert.Equal(DateTime.MinValue, "2024-01-01".ObjDateCompare());
        Assert.Equal((3.5, 3.5), ("3.5".ObjNullDoubleCompare("."), "3.5".ObjDoubleCompare(".")));
        Assert.Equal(-1m, "?".ObjDecCompare());

        // The test only bounds the result, between 70 and 71.5.
        Assert.InRange(GeoHelper.GetDistance(46.0667, 11.1167, 45.4384, 10.9916), 70.0, 71.5);
        var lPunti = new List<cPinItem> { new cPinItem { Title = "Verona", Latitude = 45.4384, Longitude = 10.9916 }, new cPinItem { Title = "Bolzano", Latitude = 46.4983, Longitude = 11.3548 } };
        // The point nearest the given position is returned, and an empty list gives null.
        Assert.Equal("Bolzano", GeoHelper.GetClosestPoint(46.3, 11.2, lPunti).Title);
        Assert.Null(GeoHelper.GetClosestPoint(46.3, 11.2, new List<cPinItem>()));
    }

    // ---- helpers ----

    static vOspite Apri(AppDevice aApp)
    {
        // The new host is started from whatever activity is on top, and the show touch lets it
        // start before it is read back as the top activity.
        var lTop = aApp.Device.TopActivity;
        lTop.StartActivity(new Intent(lTop, typeof(vOspite)));
        aApp.Touch("show");
        return (vOspite)aApp.Device.TopActivity;
    }

    /// <summary>
    /// Two tabs, each with a fragment type and icons; only the second sets imgLeftSelected.
    /// </summary>
    static List<cTabItem> Schede() => new List<cTabItem>
    {
        new cTabItem { tabID = "uno", titolo = "Uno", tabFragmentType = typeof(fPrima), imgIcon = Drawable.btnCentriNonSelezionato_andro, imgIconSelected = Drawable.btnCentriSelezionato_andro },
        new cTabItem { tabID = "due", titolo = "Due", tabFragmentType = typeof(fSeconda), imgIcon = Drawable.btnIsoleNonSelezionato_andro, imgIconSelected = Drawable.btnIsoleSelezionato_andro, imgLeftSelected = Drawable.gray_border_layout }
    };

    /// <summary>
    /// Each title becomes a tutorial item with an empty subtitle and the same image.
    /// </summary>
    static List<cTutorialItem> Pagina(params string[] aTitoli) =>
        aTitoli.Select(t => new cTutorialItem { Titolo = t, Sottotitolo = "", Immagine = "book_menu" }).ToList();

    static void Mostra(string aScreen, params string[] aTesti)
    {
        // Asserts that every given text appears in the dump.
        foreach (string lTesto in aTesti) Assert.Contains(lTesto, aScreen);
    }

    static List<cListPanelItem> Voci(params string[] a) =>
        Enumerable.Range(0, a.Length / 2).Select(i => new cListPanelItem { ID = a[2 * i], DESCR = a[2 * i + 1] }).ToList();

    /// <summary>
    /// Gives "null", or the size as a tuple string such as "(125, 75)".
    /// </summary>
    static string Misura(Android.Graphics.Bitmap aBitmap) => aBitmap == null ? "null" : (aBitmap.Width, aBitmap.Height).ToString();

    // A PNG signature and IHDR header of that size (the device reads no pixels).
    static byte[] Png(int aWidth, int aHeight) => new byte[] { 0x89, 0x50, 0x4E, 0x47, 13, 10, 26, 10, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52 }
        .Concat(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(aWidth))).Concat(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(aHeight))).ToArray();
}

/// <summary>A plain screen of the library with a vertical panel that the test fills.</summary>
public class vOspite : BaseActivity
{
    /// <summary>
    /// Only plain hosts create this panel; a host opened with a childFragmentClassName extra leaves
    /// it null, so Aggiungi must not be called on one.
    /// </summary>
    private LinearLayout _pnlProva;

    /// <summary>
    /// Every host shares the single cWelnofenViewModel instance.
    /// </summary>
    public vOspite() : base(cWelnofenViewModel.Instance) { }

    protected override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        // A host that carries a child fragment shows that fragment and gets no test panel.
        if (!Intent.HasExtra("childFragmentClassName"))
        {
            _pnlProva = new LinearLayout(this) { Orientation = Orientation.Vertical };
            FindViewById<ViewGroup>(Android.Resource.Id.Content).AddView(_pnlProva);
        }
    }

    public T Aggiungi<T>(T aView) where T : View
    {
        // Adapters find their view by id, so every added view is given a fresh one before it joins
        // the panel.
        aView.Id = View.GenerateViewId() + 100000;
        _pnlProva.AddView(aView);
        return aView;
    }

    public T Vm<T, U>(U aView, params object[] aParams) where T : class where U : View =>
        cVmControlsUtil.RegistraControlloViewModel<T, U>(Aggiungi(aView).Id, this, null, aParams);
}

public class fPrima : oBaseFragmentSherlock
{
    /// <summary>
    /// A one-line page whose text the dumps search for.
    /// </summary>
    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => new TextView(Activity) { Text = "Prima pagina" };
}

public class fSeconda : oBaseFragmentSherlock
{
    /// <summary>
    /// A second page with a different text, so that a tab switch can be told apart in the dump.
    /// </summary>
    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => new TextView(Activity) { Text = "Seconda pagina" };
}

/// <summary>
/// The lowercase property names match the feed's title and pubDate elements.
/// </summary>
public class cNotiziaProva
{
    public string title { get; set; }
    public DateTime pubDate { get; set; }
}

public class cVmProva : cVmBaseClass
{
    /// <summary>
    /// The success that checkIfSuccess reports; the fetch action sets it.
    /// </summary>
    public bool Esito;

    public cVmProva(cBaseViewModel aModel) : base(aModel) { }

    protected override bool checkIfSuccess() => Esito;

    /// <summary>
    /// Exposes the protected GetDataFromServer so that the test can call it.
    /// </summary>
    public void Scarica(Action aGet, Action aCallBack) => GetDataFromServer(aGet, aCallBack);
}

/// <summary>An HTTP server on 127.0.0.1 (a free port) that answers each request with the status and body given.</summary>
public sealed class ServerProva : IDisposable
{
    private readonly HttpListener _listener = new HttpListener();
    /// <summary>
    /// Every request body in arrival order; adds happen under a lock because the serving loop runs
    /// on another thread.
    /// </summary>
    public readonly List<string> Corpi = new List<string>();

    public ServerProva(Func<string, string, (int, byte[])> aRisposta)
    {
        // Binding to port 0 makes the system pick a free port, which is then released for
        // HttpListener.
        var lLibera = new TcpListener(IPAddress.Loopback, 0);
        lLibera.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)lLibera.LocalEndpoint).Port;
        lLibera.Stop();
        // HttpListener prefixes must end in '/'.
        _listener.Prefixes.Add(Url + "/");
        _listener.Start();
        // The loop serves one request at a time until Dispose stops the listener; GetContextAsync
        // then throws, which ends the task.
        Task.Run(async () =>
        {
            while (true)
            {
                HttpListenerContext lContext = await _listener.GetContextAsync();
                // The whole body is read before the callback, so the callback can echo it back.
                string lCorpo = new StreamReader(lContext.Request.InputStream).ReadToEnd();
                lock (Corpi) Corpi.Add(lCorpo);
                // The callback gets "METHOD rawurl" and the body text, and returns the status and
                // the body bytes.
                var (lStato, lDati) = aRisposta(lContext.Request.HttpMethod + " " + lContext.Request.RawUrl, lCorpo);
                lContext.Response.StatusCode = lStato;
                lContext.Response.OutputStream.Write(lDati);
                lContext.Response.Close();
            }
        });
    }

    /// <summary>
    /// The URL has no trailing slash; the tests append paths that begin with '/'.
    /// </summary>
    public string Url { get; }

    public void Dispose() => _listener.Stop();
}
