#pragma warning disable 1591

[assembly: global::Android.Runtime.ResourceDesignerAttribute ("TelveVex.Andro.Resource", IsApplication=true)]

namespace TelveVex.Andro {
	
	
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("Xamarin.Android.Build.Tasks", "13.2.2.120")]
	public partial class Resource {
		
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public Resource() {
		}
		
		public partial class Animation
		{
			
			// aapt resource value: 0x7F010015
			public const int anim_slide_left_in = 2130771989;
			
			// aapt resource value: 0x7F010016
			public const int anim_slide_left_out = 2130771990;
			
			// aapt resource value: 0x7F010017
			public const int anim_slide_right_in = 2130771991;
			
			// aapt resource value: 0x7F010018
			public const int anim_slide_right_out = 2130771992;
			
			// aapt resource value: 0x7F010019
			public const int no_slide_out = 2130771993;
			
			// aapt resource value: 0x7F01001A
			public const int slideLeftEnter = 2130771994;
			
			// aapt resource value: 0x7F01001B
			public const int slideLeftExit = 2130771995;
			
			// aapt resource value: 0x7F01001C
			public const int slideRightEnter = 2130771996;
			
			// aapt resource value: 0x7F01001D
			public const int slideRightExit = 2130771997;
			
			// aapt resource value: 0x7F01001E
			public const int slide_from_right = 2130771998;
			
			// aapt resource value: 0x7F01001F
			public const int slide_to_left = 2130771999;
			
			// aapt resource value: 0x7F010020
			public const int slide_up_show = 2130772000;
			
			static Animation()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animation()
			{
			}
		}
		
		public partial class Drawable
		{
			
			// aapt resource value: 0x7F070000
			public const int badge_profilo = 2131165184;
			
			// aapt resource value: 0x7F070001
			public const int book_menu = 2131165185;
			
			// aapt resource value: 0x7F070002
			public const int btnCentriNonSelezionato_andro = 2131165186;
			
			// aapt resource value: 0x7F070003
			public const int btnCentriSelezionato_andro = 2131165187;
			
			// aapt resource value: 0x7F070004
			public const int btnContainerNonSelezionato_andro = 2131165188;
			
			// aapt resource value: 0x7F070005
			public const int btnContainerSelezionato_andro = 2131165189;
			
			// aapt resource value: 0x7F070006
			public const int btnIsoleNonSelezionato_andro = 2131165190;
			
			// aapt resource value: 0x7F070007
			public const int btnIsoleSelezionato_andro = 2131165191;
			
			// aapt resource value: 0x7F070008
			public const int btnRaccoltaVerdeNonSelezionato_andro = 2131165192;
			
			// aapt resource value: 0x7F070009
			public const int btnRaccoltaVerdeSelezionato_andro = 2131165193;
			
			// aapt resource value: 0x7F07000A
			public const int btnUfficiNonSelezionato_andro = 2131165194;
			
			// aapt resource value: 0x7F07000B
			public const int btnUfficiSelezionato_andro = 2131165195;
			
			// aapt resource value: 0x7F07000C
			public const int calendar_menu = 2131165196;
			
			// aapt resource value: 0x7F07000D
			public const int colore_rifiuto = 2131165197;
			
			// aapt resource value: 0x7F07000E
			public const int date_badge = 2131165198;
			
			// aapt resource value: 0x7F07000F
			public const int gray_border_layout = 2131165199;
			
			// aapt resource value: 0x7F070010
			public const int ico_cartacartone = 2131165200;
			
			// aapt resource value: 0x7F070011
			public const int ico_generico = 2131165201;
			
			// aapt resource value: 0x7F070012
			public const int ico_ingombranti = 2131165202;
			
			// aapt resource value: 0x7F070013
			public const int ico_olio = 2131165203;
			
			// aapt resource value: 0x7F070014
			public const int ico_plastica = 2131165204;
			
			// aapt resource value: 0x7F070015
			public const int ico_raee = 2131165205;
			
			// aapt resource value: 0x7F070016
			public const int ico_rup = 2131165206;
			
			// aapt resource value: 0x7F070017
			public const int ico_secco = 2131165207;
			
			// aapt resource value: 0x7F070018
			public const int ico_umido = 2131165208;
			
			// aapt resource value: 0x7F070019
			public const int ico_verde = 2131165209;
			
			// aapt resource value: 0x7F07001A
			public const int ico_vetro = 2131165210;
			
			// aapt resource value: 0x7F07001B
			public const int icon = 2131165211;
			
			// aapt resource value: 0x7F07001C
			public const int map_menu = 2131165212;
			
			// aapt resource value: 0x7F07001D
			public const int office_menu = 2131165213;
			
			// aapt resource value: 0x7F07001E
			public const int people_menu = 2131165214;
			
			// aapt resource value: 0x7F07001F
			public const int pinEcoCentro = 2131165215;
			
			// aapt resource value: 0x7F070020
			public const int pinIsola = 2131165216;
			
			// aapt resource value: 0x7F070021
			public const int pinPressContainer = 2131165217;
			
			// aapt resource value: 0x7F070022
			public const int pinRaccoltaVerde = 2131165218;
			
			// aapt resource value: 0x7F070023
			public const int pinUffici = 2131165219;
			
			// aapt resource value: 0x7F070024
			public const int poligono_diletta = 2131165220;
			
			// aapt resource value: 0x7F070025
			public const int register = 2131165221;
			
			// aapt resource value: 0x7F070026
			public const int rifiuti_menu = 2131165222;
			
			// aapt resource value: 0x7F070027
			public const int rowprofiloedit = 2131165223;
			
			// aapt resource value: 0x7F070028
			public const int rowprofiloleft = 2131165224;
			
			// aapt resource value: 0x7F070029
			public const int rowprofiloselected = 2131165225;
			
			// aapt resource value: 0x7F07002A
			public const int splash = 2131165226;
			
			// aapt resource value: 0x7F07002B
			public const int white_panel = 2131165227;
			
			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable()
			{
			}
		}
		
		public partial class Id
		{
			
			// aapt resource value: 0x7F090000
			public const int Comune = 2131296256;
			
			// aapt resource value: 0x7F090001
			public const int Email = 2131296257;
			
			// aapt resource value: 0x7F090002
			public const int Nome = 2131296258;
			
			// aapt resource value: 0x7F090003
			public const int Rifiuto = 2131296259;
			
			// aapt resource value: 0x7F090004
			public const int Zona = 2131296260;
			
			// aapt resource value: 0x7F090005
			public const int arrowGrey = 2131296261;
			
			// aapt resource value: 0x7F090006
			public const int arrowWhite = 2131296262;
			
			// aapt resource value: 0x7F090007
			public const int bkLayer = 2131296263;
			
			// aapt resource value: 0x7F090008
			public const int btnAddUser = 2131296264;
			
			// aapt resource value: 0x7F090009
			public const int btnCallFaults = 2131296265;
			
			// aapt resource value: 0x7F09000A
			public const int btnCallHydro = 2131296266;
			
			// aapt resource value: 0x7F09000B
			public const int btnCallWaste = 2131296267;
			
			// aapt resource value: 0x7F09000C
			public const int btnCancel = 2131296268;
			
			// aapt resource value: 0x7F09000D
			public const int btnCentroRaccolta = 2131296269;
			
			// aapt resource value: 0x7F09000E
			public const int btnConfig = 2131296270;
			
			// aapt resource value: 0x7F09000F
			public const int btnCredits = 2131296271;
			
			// aapt resource value: 0x7F090010
			public const int btnIndietro = 2131296272;
			
			// aapt resource value: 0x7F090011
			public const int btnInfo = 2131296273;
			
			// aapt resource value: 0x7F090012
			public const int btnMenu = 2131296274;
			
			// aapt resource value: 0x7F090013
			public const int btnModCalendario = 2131296275;
			
			// aapt resource value: 0x7F090014
			public const int btnModifica = 2131296276;
			
			// aapt resource value: 0x7F090015
			public const int btnNews = 2131296277;
			
			// aapt resource value: 0x7F090016
			public const int btnPrivacy = 2131296278;
			
			// aapt resource value: 0x7F090017
			public const int btnProfili = 2131296279;
			
			// aapt resource value: 0x7F090018
			public const int btnRifiuti = 2131296280;
			
			// aapt resource value: 0x7F090019
			public const int btnSave = 2131296281;
			
			// aapt resource value: 0x7F09001A
			public const int btnSegnalazioni = 2131296282;
			
			// aapt resource value: 0x7F09001B
			public const int btnStampaModalitaRaccolta1 = 2131296283;
			
			// aapt resource value: 0x7F09001C
			public const int btnStampaModalitaRaccolta2 = 2131296284;
			
			// aapt resource value: 0x7F09001D
			public const int btnStampaModalitaRaccolta3 = 2131296285;
			
			// aapt resource value: 0x7F09001E
			public const int btnWebsite = 2131296286;
			
			// aapt resource value: 0x7F09001F
			public const int btnmail = 2131296287;
			
			// aapt resource value: 0x7F090020
			public const int chkMarketing = 2131296288;
			
			// aapt resource value: 0x7F090021
			public const int chkNotifiche = 2131296289;
			
			// aapt resource value: 0x7F090022
			public const int chkPrivacy = 2131296290;
			
			// aapt resource value: 0x7F090023
			public const int coloreRifiutoLayout = 2131296291;
			
			// aapt resource value: 0x7F090024
			public const int coloreRifiutoWhiteLayout = 2131296292;
			
			// aapt resource value: 0x7F090025
			public const int dateLay = 2131296293;
			
			// aapt resource value: 0x7F090026
			public const int dayTv = 2131296294;
			
			// aapt resource value: 0x7F090027
			public const int descTip = 2131296295;
			
			// aapt resource value: 0x7F090028
			public const int edtComune = 2131296296;
			
			// aapt resource value: 0x7F090029
			public const int edtNomeProfilo = 2131296297;
			
			// aapt resource value: 0x7F09002A
			public const int edtZona = 2131296298;
			
			// aapt resource value: 0x7F09002B
			public const int giorno = 2131296299;
			
			// aapt resource value: 0x7F09002C
			public const int headTitle = 2131296300;
			
			// aapt resource value: 0x7F09002D
			public const int headertitle = 2131296301;
			
			// aapt resource value: 0x7F09002E
			public const int iconTv = 2131296302;
			
			// aapt resource value: 0x7F09002F
			public const int imgBadge = 2131296303;
			
			// aapt resource value: 0x7F090030
			public const int imgConferimentoIcona = 2131296304;
			
			// aapt resource value: 0x7F090031
			public const int imgIcon = 2131296305;
			
			// aapt resource value: 0x7F090032
			public const int imgLoc1 = 2131296306;
			
			// aapt resource value: 0x7F090033
			public const int imgLoc1Single = 2131296307;
			
			// aapt resource value: 0x7F090034
			public const int imgLoc2 = 2131296308;
			
			// aapt resource value: 0x7F090035
			public const int imgUsers = 2131296309;
			
			// aapt resource value: 0x7F090036
			public const int indicator = 2131296310;
			
			// aapt resource value: 0x7F090037
			public const int indicator3 = 2131296311;
			
			// aapt resource value: 0x7F090038
			public const int indicator_info = 2131296312;
			
			// aapt resource value: 0x7F090039
			public const int layoutLoc1 = 2131296313;
			
			// aapt resource value: 0x7F09003A
			public const int layoutLoc1Single = 2131296314;
			
			// aapt resource value: 0x7F09003B
			public const int layoutLoc1color = 2131296315;
			
			// aapt resource value: 0x7F09003C
			public const int layoutLoc2 = 2131296316;
			
			// aapt resource value: 0x7F09003D
			public const int layoutLoc2McRis = 2131296317;
			
			// aapt resource value: 0x7F09003E
			public const int layoutLoc2color = 2131296318;
			
			// aapt resource value: 0x7F09003F
			public const int lblConferimentoDescRif = 2131296319;
			
			// aapt resource value: 0x7F090040
			public const int lblConferimentoModalita = 2131296320;
			
			// aapt resource value: 0x7F090041
			public const int lblNoModalita = 2131296321;
			
			// aapt resource value: 0x7F090042
			public const int lblProssimoRitiroData = 2131296322;
			
			// aapt resource value: 0x7F090043
			public const int lblProssimoRitiroMessage = 2131296323;
			
			// aapt resource value: 0x7F090044
			public const int lblProssimoRitiroRifiuti = 2131296324;
			
			// aapt resource value: 0x7F090045
			public const int lblRifiutoNome = 2131296325;
			
			// aapt resource value: 0x7F090046
			public const int lblRifiutoNomeLoc1 = 2131296326;
			
			// aapt resource value: 0x7F090047
			public const int lblRifiutoNomeLoc1Single = 2131296327;
			
			// aapt resource value: 0x7F090048
			public const int lblRifiutoNomeLoc1a = 2131296328;
			
			// aapt resource value: 0x7F090049
			public const int lblRifiutoNomeLoc2 = 2131296329;
			
			// aapt resource value: 0x7F09004A
			public const int lblSpiegazioneNotifiche = 2131296330;
			
			// aapt resource value: 0x7F09004B
			public const int lblTestoOrari = 2131296331;
			
			// aapt resource value: 0x7F09004C
			public const int lblTitoloMappa = 2131296332;
			
			// aapt resource value: 0x7F09004D
			public const int lblTitoloSportelli = 2131296333;
			
			// aapt resource value: 0x7F09004E
			public const int leftline = 2131296334;
			
			// aapt resource value: 0x7F09004F
			public const int listViewNews = 2131296335;
			
			// aapt resource value: 0x7F090050
			public const int listViewSportelli = 2131296336;
			
			// aapt resource value: 0x7F090051
			public const int lstCalendario = 2131296337;
			
			// aapt resource value: 0x7F090052
			public const int lstprofili = 2131296338;
			
			// aapt resource value: 0x7F090053
			public const int monthTv = 2131296339;
			
			// aapt resource value: 0x7F090054
			public const int pager = 2131296340;
			
			// aapt resource value: 0x7F090055
			public const int pager3 = 2131296341;
			
			// aapt resource value: 0x7F090056
			public const int pager_info = 2131296342;
			
			// aapt resource value: 0x7F090057
			public const int pnlBtnCentroRaccolta = 2131296343;
			
			// aapt resource value: 0x7F090058
			public const int pnlColor = 2131296344;
			
			// aapt resource value: 0x7F090059
			public const int pnlConfig = 2131296345;
			
			// aapt resource value: 0x7F09005A
			public const int pnlContentWhite = 2131296346;
			
			// aapt resource value: 0x7F09005B
			public const int pnlControlli = 2131296347;
			
			// aapt resource value: 0x7F09005C
			public const int pnlCrediti = 2131296348;
			
			// aapt resource value: 0x7F09005D
			public const int pnlInfo = 2131296349;
			
			// aapt resource value: 0x7F09005E
			public const int pnlMappa = 2131296350;
			
			// aapt resource value: 0x7F09005F
			public const int pnlMenu = 2131296351;
			
			// aapt resource value: 0x7F090060
			public const int pnlOrari = 2131296352;
			
			// aapt resource value: 0x7F090061
			public const int pnlRifiuti = 2131296353;
			
			// aapt resource value: 0x7F090062
			public const int pnlRitiri = 2131296354;
			
			// aapt resource value: 0x7F090063
			public const int pnlSezione = 2131296355;
			
			// aapt resource value: 0x7F090064
			public const int pnlSportelli = 2131296356;
			
			// aapt resource value: 0x7F090065
			public const int pnlZona2 = 2131296357;
			
			// aapt resource value: 0x7F090066
			public const int proNome = 2131296358;
			
			// aapt resource value: 0x7F090067
			public const int rgOrari = 2131296359;
			
			// aapt resource value: 0x7F090068
			public const int rightline = 2131296360;
			
			// aapt resource value: 0x7F090069
			public const int rowTabLay = 2131296361;
			
			// aapt resource value: 0x7F09006A
			public const int rowbkgnd1 = 2131296362;
			
			// aapt resource value: 0x7F09006B
			public const int rowbkgnd2 = 2131296363;
			
			// aapt resource value: 0x7F09006C
			public const int rowbkgnd3 = 2131296364;
			
			// aapt resource value: 0x7F09006D
			public const int search = 2131296365;
			
			// aapt resource value: 0x7F09006E
			public const int selectedPro = 2131296366;
			
			// aapt resource value: 0x7F09006F
			public const int statusWhiteImg = 2131296367;
			
			// aapt resource value: 0x7F090070
			public const int subRowLay = 2131296368;
			
			// aapt resource value: 0x7F090071
			public const int tabConferimento = 2131296369;
			
			// aapt resource value: 0x7F090072
			public const int tabRitiri = 2131296370;
			
			// aapt resource value: 0x7F090073
			public const int table = 2131296371;
			
			// aapt resource value: 0x7F090074
			public const int textLittle = 2131296372;
			
			// aapt resource value: 0x7F090075
			public const int textVeryLittle = 2131296373;
			
			// aapt resource value: 0x7F090076
			public const int textView1 = 2131296374;
			
			// aapt resource value: 0x7F090077
			public const int textView14 = 2131296375;
			
			// aapt resource value: 0x7F090078
			public const int textView15 = 2131296376;
			
			// aapt resource value: 0x7F090079
			public const int textView16 = 2131296377;
			
			// aapt resource value: 0x7F09007A
			public const int textView17 = 2131296378;
			
			// aapt resource value: 0x7F09007B
			public const int textView18 = 2131296379;
			
			// aapt resource value: 0x7F09007C
			public const int textView19 = 2131296380;
			
			// aapt resource value: 0x7F09007D
			public const int textView2 = 2131296381;
			
			// aapt resource value: 0x7F09007E
			public const int textView23 = 2131296382;
			
			// aapt resource value: 0x7F09007F
			public const int textView24 = 2131296383;
			
			// aapt resource value: 0x7F090080
			public const int textView25 = 2131296384;
			
			// aapt resource value: 0x7F090081
			public const int textView4 = 2131296385;
			
			// aapt resource value: 0x7F090082
			public const int textView6 = 2131296386;
			
			// aapt resource value: 0x7F090083
			public const int textView8 = 2131296387;
			
			// aapt resource value: 0x7F090084
			public const int titleTv = 2131296388;
			
			// aapt resource value: 0x7F090085
			public const int tvDescrizione = 2131296389;
			
			// aapt resource value: 0x7F090086
			public const int tvGiorno = 2131296390;
			
			// aapt resource value: 0x7F090087
			public const int tvMese = 2131296391;
			
			// aapt resource value: 0x7F090088
			public const int tvOrari1G = 2131296392;
			
			// aapt resource value: 0x7F090089
			public const int tvOrari1GP = 2131296393;
			
			// aapt resource value: 0x7F09008A
			public const int tvOrari1P = 2131296394;
			
			// aapt resource value: 0x7F09008B
			public const int tvOrari2G = 2131296395;
			
			// aapt resource value: 0x7F09008C
			public const int tvOrari2GP = 2131296396;
			
			// aapt resource value: 0x7F09008D
			public const int tvOrari2P = 2131296397;
			
			// aapt resource value: 0x7F09008E
			public const int tvVersion = 2131296398;
			
			// aapt resource value: 0x7F09008F
			public const int wvMarketingLayout = 2131296399;
			
			// aapt resource value: 0x7F090090
			public const int wvPrivacyLayout = 2131296400;
			
			static Id()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id()
			{
			}
		}
		
		public partial class Layout
		{
			
			// aapt resource value: 0x7F0C0000
			public const int activity_Calendario = 2131492864;
			
			// aapt resource value: 0x7F0C0001
			public const int activity_ConferimentoDett = 2131492865;
			
			// aapt resource value: 0x7F0C0002
			public const int activity_Configurazione = 2131492866;
			
			// aapt resource value: 0x7F0C0003
			public const int activity_Mappa = 2131492867;
			
			// aapt resource value: 0x7F0C0004
			public const int activity_ProssimoRitiro = 2131492868;
			
			// aapt resource value: 0x7F0C0005
			public const int activity_Rifiuto = 2131492869;
			
			// aapt resource value: 0x7F0C0006
			public const int activity_Sportelli = 2131492870;
			
			// aapt resource value: 0x7F0C0007
			public const int credits = 2131492871;
			
			// aapt resource value: 0x7F0C0008
			public const int info = 2131492872;
			
			// aapt resource value: 0x7F0C0009
			public const int layout_privacy = 2131492873;
			
			// aapt resource value: 0x7F0C000A
			public const int layout_profilo_zone = 2131492874;
			
			// aapt resource value: 0x7F0C000B
			public const int leftmenu = 2131492875;
			
			// aapt resource value: 0x7F0C000C
			public const int main = 2131492876;
			
			// aapt resource value: 0x7F0C000D
			public const int news = 2131492877;
			
			// aapt resource value: 0x7F0C000E
			public const int newsitem = 2131492878;
			
			// aapt resource value: 0x7F0C000F
			public const int rifiuti = 2131492879;
			
			// aapt resource value: 0x7F0C0010
			public const int rowconferimento = 2131492880;
			
			// aapt resource value: 0x7F0C0011
			public const int rowprofilo = 2131492881;
			
			// aapt resource value: 0x7F0C0012
			public const int rows_calendario = 2131492882;
			
			// aapt resource value: 0x7F0C0013
			public const int rows_ricercaRifiuto = 2131492883;
			
			// aapt resource value: 0x7F0C0014
			public const int servizio_clienti = 2131492884;
			
			// aapt resource value: 0x7F0C0015
			public const int sportelli = 2131492885;
			
			// aapt resource value: 0x7F0C0016
			public const int sportelliitem = 2131492886;
			
			// aapt resource value: 0x7F0C0017
			public const int tabCalendario = 2131492887;
			
			// aapt resource value: 0x7F0C0018
			public const int tabConferimenti = 2131492888;
			
			// aapt resource value: 0x7F0C0019
			public const int tabRifiuti = 2131492889;
			
			// aapt resource value: 0x7F0C001A
			public const int tabprofili = 2131492890;
			
			// aapt resource value: 0x7F0C001B
			public const int tabprofilo = 2131492891;
			
			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout()
			{
			}
		}
		
		public partial class String
		{
			
			// aapt resource value: 0x7F0D0000
			public const int app_name = 2131558400;
			
			static String()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String()
			{
			}
		}
		
		public partial class Style
		{
			
			// aapt resource value: 0x7F0E0000
			public const int AppTheme = 2131623936;
			
			// aapt resource value: 0x7F0E0001
			public const int Theme_Splash = 2131623937;
			
			static Style()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style()
			{
			}
		}
		
		public partial class Styleable
		{
			
			public static int[] ActionBar;
			public static int[] ActionBarLayout;
			public static int[] ActionMenuItemView;
			public static int[] ActionMenuView;
			public static int[] ActionMode;
			public static int[] ActivityChooserView;
			public static int[] ActivityFilter;
			public static int[] ActivityRule;
			public static int[] AlertDialog;
			public static int[] AnimatedStateListDrawableCompat;
			public static int[] AnimatedStateListDrawableItem;
			public static int[] AnimatedStateListDrawableTransition;
			public static int[] AppCompatEmojiHelper;
			public static int[] AppCompatImageView;
			public static int[] AppCompatSeekBar;
			public static int[] AppCompatTextHelper;
			public static int[] AppCompatTextView;
			public static int[] AppCompatTheme;
			public static int[] ButtonBarLayout;
			public static int[] Capability;
			public static int[] CheckedTextView;
			public static int[] CirclePageIndicator;
			public static int[] ColorStateListItem;
			public static int[] CompoundButton;
			public static int[] CoordinatorLayout;
			public static int[] CoordinatorLayout_Layout;
			public static int[] DrawerArrowToggle;
			public static int[] DrawerLayout;
			public static int[] FontFamily;
			public static int[] FontFamilyFont;
			public static int[] Fragment;
			public static int[] FragmentContainerView;
			public static int[] GradientColor;
			public static int[] GradientColorItem;
			public static int[] LinearLayoutCompat;
			public static int[] LinearLayoutCompat_Layout;
			public static int[] LinePageIndicator;
			public static int[] ListPopupWindow;
			public static int[] LoadingImageView;
			public static int[] MapAttrs;
			public static int[] MediaRouteButton;
			public static int[] MenuGroup;
			public static int[] MenuItem;
			public static int[] MenuView;
			public static int[] PopupWindow;
			public static int[] PopupWindowBackgroundState;
			public static int[] RecycleListView;
			public static int[] RecyclerView;
			public static int[] SearchView;
			public static int[] SignInButton;
			public static int[] Spinner;
			public static int[] SplitPairFilter;
			public static int[] SplitPairRule;
			public static int[] SplitPlaceholderRule;
			public static int[] StateListDrawable;
			public static int[] StateListDrawableItem;
			public static int[] SwipeRefreshLayout;
			public static int[] SwitchCompat;
			public static int[] TextAppearance;
			public static int[] TitlePageIndicator;
			public static int[] Toolbar;
			public static int[] UnderlinePageIndicator;
			public static int[] View;
			public static int[] ViewBackgroundHelper;
			public static int[] ViewPagerIndicator;
			public static int[] ViewStubCompat;
			
			static Styleable()
			{
				ActionBar = new int[] { 2130903095, 2130903096, 2130903097, 2130903150, 2130903151, 2130903152, 2130903153, 2130903154, 2130903155, 2130903158, 2130903163, 2130903164, 2130903184, 2130903222, 2130903223, 2130903224, 2130903225, 2130903226, 2130903233, 2130903236, 2130903271, 2130903296, 2130903310, 2130903314, 2130903315, 2130903361, 2130903364, 2130903393, 2130903403 };
				ActionBarLayout = new int[] { 16842931 };
				ActionMenuItemView = new int[] { 16843071 };
				ActionMenuView = new int[] { -1 };
				ActionMode = new int[] { 2130903095, 2130903096, 2130903133, 2130903222, 2130903364, 2130903403 };
				ActivityChooserView = new int[] { 2130903186, 2130903234 };
				ActivityFilter = new int[] { 2130903075, 2130903077 };
				ActivityRule = new int[] { 2130903085 };
				AlertDialog = new int[] { 16842994, 2130903109, 2130903110, 2130903259, 2130903260, 2130903293, 2130903341, 2130903342 };
				AnimatedStateListDrawableCompat = new int[] { 16843036, 16843156, 16843157, 16843158, 16843532, 16843533 };
				AnimatedStateListDrawableItem = new int[] { 16842960, 16843161 };
				AnimatedStateListDrawableTransition = new int[] { 16843161, 16843849, 16843850, 16843851 };
				AppCompatEmojiHelper = new int[] { -1 };
				AppCompatImageView = new int[] { 16843033, 2130903353, 2130903391, 2130903392 };
				AppCompatSeekBar = new int[] { 16843074, 2130903388, 2130903389, 2130903390 };
				AppCompatTextHelper = new int[] { 16842804, 16843117, 16843118, 16843119, 16843120, 16843666, 16843667 };
				AppCompatTextView = new int[] { 16842804, 2130903090, 2130903091, 2130903092, 2130903093, 2130903094, 2130903168, 2130903169, 2130903170, 2130903171, 2130903173, 2130903174, 2130903175, 2130903176, 2130903185, 2130903200, 2130903202, 2130903211, 2130903239, 2130903252, 2130903371, 2130903382 };
				AppCompatTheme = new int[] { 16842839, 16842926, 2130903040, 2130903041, 2130903042, 2130903043, 2130903044, 2130903045, 2130903046, 2130903047, 2130903048, 2130903049, 2130903050, 2130903051, 2130903052, 2130903054, 2130903055, 2130903056, 2130903057, 2130903058, 2130903059, 2130903060, 2130903061, 2130903062, 2130903063, 2130903064, 2130903065, 2130903066, 2130903067, 2130903068, 2130903069, 2130903070, 2130903071, 2130903072, 2130903076, 2130903078, 2130903079, 2130903080, 2130903081, 2130903089, 2130903101, 2130903102, 2130903103, 2130903104, 2130903105, 2130903106, 2130903112, 2130903113, 2130903127, 2130903128, 2130903137, 2130903138, 2130903139, 2130903140, 2130903141, 2130903142, 2130903143, 2130903144, 2130903145, 2130903147, 2130903156, 2130903160, 2130903161, 2130903162, 2130903165, 2130903167, 2130903179, 2130903180, 2130903181, 2130903182, 2130903183, 2130903224, 2130903232, 2130903255, 2130903256, 2130903257, 2130903258, 2130903261, 2130903262, 2130903263, 2130903264, 2130903265, 2130903266, 2130903267, 2130903268, 2130903269, 2130903305, 2130903306, 2130903307, 2130903309, 2130903311, 2130903319, 2130903321, 2130903322, 2130903323, 2130903329, 2130903332, 2130903333, 2130903334, 2130903346, 2130903347, 2130903369, 2130903372, 2130903373, 2130903374, 2130903375, 2130903376, 2130903377, 2130903378, 2130903379, 2130903380, 2130903381, 2130903404, 2130903405, 2130903406, 2130903407, 2130903423, 2130903431, 2130903432, 2130903433, 2130903434, 2130903435, 2130903436, 2130903437, 2130903438, 2130903439, 2130903440 };
				ButtonBarLayout = new int[] { 2130903082 };
				Capability = new int[] { 2130903318, 2130903337 };
				CheckedTextView = new int[] { 16843016, 2130903124, 2130903125, 2130903126 };
				CirclePageIndicator = new int[] { 16842948, 16842964, 2130903123, 2130903197, 2130903304, 2130903320, 2130903343, 2130903357, 2130903358 };
				ColorStateListItem = new int[] { 16843173, 16843551, 16844359, 2130903083, 2130903238 };
				CompoundButton = new int[] { 16843015, 2130903107, 2130903114, 2130903115 };
				CoordinatorLayout = new int[] { 2130903237, 2130903356 };
				CoordinatorLayout_Layout = new int[] { 16842931, 2130903246, 2130903247, 2130903248, 2130903249, 2130903250, 2130903251 };
				DrawerArrowToggle = new int[] { 2130903087, 2130903088, 2130903100, 2130903136, 2130903172, 2130903219, 2130903345, 2130903384 };
				DrawerLayout = new int[] { 2130903184 };
				FontFamily = new int[] { 2130903203, 2130903204, 2130903205, 2130903206, 2130903207, 2130903208, 2130903209 };
				FontFamilyFont = new int[] { 16844082, 16844083, 16844095, 16844143, 16844144, 2130903201, 2130903210, 2130903211, 2130903212, 2130903413 };
				Fragment = new int[] { 16842755, 16842960, 16842961 };
				FragmentContainerView = new int[] { 16842755, 16842961 };
				GradientColor = new int[] { 16843165, 16843166, 16843169, 16843170, 16843171, 16843172, 16843265, 16843275, 16844048, 16844049, 16844050, 16844051 };
				GradientColorItem = new int[] { 16843173, 16844052 };
				LinearLayoutCompat = new int[] { 16842927, 16842948, 16843046, 16843047, 16843048, 2130903164, 2130903166, 2130903275, 2130903339 };
				LinearLayoutCompat_Layout = new int[] { 16842931, 16842996, 16842997, 16843137 };
				LinePageIndicator = new int[] { 16842964, 2130903123, 2130903220, 2130903254, 2130903336, 2130903358, 2130903421 };
				ListPopupWindow = new int[] { 16843436, 16843437 };
				LoadingImageView = new int[] { 2130903129, 2130903230, 2130903231 };
				MapAttrs = new int[] { 2130903086, 2130903116, 2130903117, 2130903118, 2130903119, 2130903120, 2130903121, 2130903122, 2130903240, 2130903241, 2130903242, 2130903243, 2130903270, 2130903273, 2130903414, 2130903415, 2130903416, 2130903417, 2130903418, 2130903419, 2130903420, 2130903422, 2130903441 };
				MediaRouteButton = new int[] { 16843071, 16843072, 2130903187, 2130903188, 2130903279 };
				MenuGroup = new int[] { 16842766, 16842960, 16843156, 16843230, 16843231, 16843232 };
				MenuItem = new int[] { 16842754, 16842766, 16842960, 16843014, 16843156, 16843230, 16843231, 16843233, 16843234, 16843235, 16843236, 16843237, 16843375, 2130903053, 2130903073, 2130903074, 2130903084, 2130903149, 2130903227, 2130903228, 2130903298, 2130903338, 2130903408 };
				MenuView = new int[] { 16842926, 16843052, 16843053, 16843054, 16843055, 16843056, 16843057, 2130903312, 2130903359 };
				PopupWindow = new int[] { 16843126, 16843465, 2130903299 };
				PopupWindowBackgroundState = new int[] { 2130903355 };
				RecycleListView = new int[] { 2130903300, 2130903303 };
				RecyclerView = new int[] { 16842948, 16842987, 16842993, 2130903192, 2130903193, 2130903194, 2130903195, 2130903196, 2130903245, 2130903325, 2130903344, 2130903354 };
				SearchView = new int[] { 16842970, 16843039, 16843296, 16843364, 2130903132, 2130903148, 2130903159, 2130903221, 2130903229, 2130903244, 2130903316, 2130903317, 2130903327, 2130903328, 2130903360, 2130903365, 2130903424 };
				SignInButton = new int[] { 2130903111, 2130903146, 2130903326 };
				Spinner = new int[] { 16842930, 16843126, 16843131, 16843362, 2130903310 };
				SplitPairFilter = new int[] { 2130903313, 2130903330, 2130903331 };
				SplitPairRule = new int[] { 2130903130, 2130903198, 2130903199, 2130903348, 2130903349, 2130903350, 2130903351 };
				SplitPlaceholderRule = new int[] { 2130903308, 2130903348, 2130903349, 2130903350, 2130903351 };
				StateListDrawable = new int[] { 16843036, 16843156, 16843157, 16843158, 16843532, 16843533 };
				StateListDrawableItem = new int[] { 16843161 };
				SwipeRefreshLayout = new int[] { 2130903366 };
				SwitchCompat = new int[] { 16843044, 16843045, 16843074, 2130903340, 2130903352, 2130903367, 2130903368, 2130903370, 2130903385, 2130903386, 2130903387, 2130903410, 2130903411, 2130903412 };
				TextAppearance = new int[] { 16842901, 16842902, 16842903, 16842904, 16842906, 16842907, 16843105, 16843106, 16843107, 16843108, 16843692, 16844165, 2130903202, 2130903211, 2130903371, 2130903382 };
				TitlePageIndicator = new int[] { 16842901, 16842904, 16842964, 2130903131, 2130903213, 2130903214, 2130903215, 2130903216, 2130903217, 2130903218, 2130903253, 2130903335, 2130903336, 2130903400, 2130903409 };
				Toolbar = new int[] { 16842927, 16843072, 2130903108, 2130903134, 2130903135, 2130903150, 2130903151, 2130903152, 2130903153, 2130903154, 2130903155, 2130903271, 2130903272, 2130903274, 2130903292, 2130903294, 2130903295, 2130903310, 2130903361, 2130903362, 2130903363, 2130903393, 2130903394, 2130903395, 2130903396, 2130903397, 2130903398, 2130903399, 2130903401, 2130903402 };
				UnderlinePageIndicator = new int[] { 16842964, 2130903189, 2130903190, 2130903191, 2130903336 };
				View = new int[] { 16842752, 16842970, 2130903301, 2130903302, 2130903383 };
				ViewBackgroundHelper = new int[] { 16842964, 2130903098, 2130903099 };
				ViewPagerIndicator = new int[] { 2130903425, 2130903426, 2130903427, 2130903428, 2130903429, 2130903430 };
				ViewStubCompat = new int[] { 16842960, 16842994, 16842995 };
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Styleable()
			{
			}
		}

		public class Xml
		{
			public const int image_share_filepaths = 2131689472;
			public const int xamarin_essentials_fileprovider_file_paths = 2131689473;

			static Xml()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Xml()
			{
			}
		}
	}
}
#pragma warning restore 1591
