#pragma warning disable 1591


namespace BelleRio.Mobile.Android
{
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource
	{
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		public static void UpdateIdValues()
		{
		}
		public partial class Attribute
		{
			
			static Attribute()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private Attribute()
			{
			}
		}
		public partial class Drawable
		{
			
			public const int attractionspicture = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int beaches = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int birds = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int call = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int directions = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int eatpicture = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int email = 2130837510;
			
			// aapt resource value: 0x7f020007
			public const int eventspicture = 2130837511;
			
			// aapt resource value: 0x7f020008
			public const int favouritespicture = 2130837512;
			
			// aapt resource value: 0x7f020009
			public const int heartadd = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public const int heartremove = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public const int home = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public const int icon = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public const int imageloading = 2130837517;
			
			// aapt resource value: 0x7f02000e
			public const int informationpicture = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public const int infowindow = 2130837519;
			
			// aapt resource value: 0x7f020010
			public const int leftarrow = 2130837520;
			
			// aapt resource value: 0x7f020011
			public const int list = 2130837521;
			
			// aapt resource value: 0x7f020012
			public const int map_marker = 2130837522;
			
			// aapt resource value: 0x7f020013
			public const int marker = 2130837523;
			
			// aapt resource value: 0x7f020014
			public const int marker2 = 2130837524;
			
			// aapt resource value: 0x7f020015
			public const int marker3 = 2130837525;
			
			// aapt resource value: 0x7f020016
			public const int next = 2130837526;
			
			// aapt resource value: 0x7f020017
			public const int noimage = 2130837527;
			
			// aapt resource value: 0x7f020018
			public const int offers = 2130837528;
			
			// aapt resource value: 0x7f020019
			public const int placespicture = 2130837529;
			
			// aapt resource value: 0x7f02001a
			public const int previous = 2130837530;
			
			// aapt resource value: 0x7f02001b
			public const int productlist_statelist = 2130837531;
			
			// aapt resource value: 0x7f02001c
			public const int productlistmap_statelist = 2130837532;
			
			// aapt resource value: 0x7f02001d
			public const int search = 2130837533;
			
			// aapt resource value: 0x7f02001e
			public const int sectiontextarrow = 2130837534;
			
			// aapt resource value: 0x7f02001f
			public const int shoppingpicture = 2130837535;
			
			// aapt resource value: 0x7f020020
			public const int simplebutton = 2130837536;
			
			// aapt resource value: 0x7f020021
			public const int sleeppicture = 2130837537;
			
			// aapt resource value: 0x7f020022
			public const int splashlogo = 2130837538;
			
			// aapt resource value: 0x7f020023
			public const int star_list = 2130837539;
			
			// aapt resource value: 0x7f020024
			public const int tab = 2130837540;
			
			// aapt resource value: 0x7f020025
			public const int tab_layerlist = 2130837541;
			
			// aapt resource value: 0x7f020026
			public const int tab_selected_layerlist = 2130837542;
			
			// aapt resource value: 0x7f020027
			public const int tabdivider = 2130837543;
			
			// aapt resource value: 0x7f020028
			public const int uparrow = 2130837544;
			
			// aapt resource value: 0x7f020029
			public const int vertline = 2130837545;
			
			// aapt resource value: 0x7f02002a
			public const int website = 2130837546;
			
			// aapt resource value: 0x7f02002b
			public const int wildlife = 2130837547;
			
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
			
			// aapt resource value: 0x7f06004e
			public const int appTitle = 2131099726;
			
			// aapt resource value: 0x7f060053
			public const int btnCancel = 2131099731;
			
			// aapt resource value: 0x7f060006
			public const int carouselNext = 2131099654;
			
			// aapt resource value: 0x7f060005
			public const int carouselPrevious = 2131099653;
			
			// aapt resource value: 0x7f060004
			public const int customgallery = 2131099652;
			
			// aapt resource value: 0x7f060039
			public const int extraWrapper = 2131099705;
			
			// aapt resource value: 0x7f060000
			public const int filterDialog = 2131099648;
			
			// aapt resource value: 0x7f060003
			public const int home = 2131099651;
			
			// aapt resource value: 0x7f06000b
			public const int itinImage = 2131099659;
			
			// aapt resource value: 0x7f06000a
			public const int itinListSectionHeader = 2131099658;
			
			// aapt resource value: 0x7f06000c
			public const int itinName = 2131099660;
			
			// aapt resource value: 0x7f06000d
			public const int itinSubtitle = 2131099661;
			
			// aapt resource value: 0x7f060009
			public const int linearLayout1 = 2131099657;
			
			// aapt resource value: 0x7f060036
			public const int linearText = 2131099702;
			
			// aapt resource value: 0x7f06003b
			public const int listFeatured = 2131099707;
			
			// aapt resource value: 0x7f06000f
			public const int listItemImageView = 2131099663;
			
			// aapt resource value: 0x7f060011
			public const int listItemSubtitle = 2131099665;
			
			// aapt resource value: 0x7f060010
			public const int listItemTitle = 2131099664;
			
			// aapt resource value: 0x7f060013
			public const int offerDetailProductList = 2131099667;
			
			// aapt resource value: 0x7f060012
			public const int offerDetailProductListWrapper = 2131099666;
			
			// aapt resource value: 0x7f060014
			public const int offerlistview = 2131099668;
			
			// aapt resource value: 0x7f06000e
			public const int parentLayoutItem = 2131099662;
			
			// aapt resource value: 0x7f060015
			public const int pdStarWrapper = 2131099669;
			
			// aapt resource value: 0x7f060051
			public const int prgMain = 2131099729;
			
			// aapt resource value: 0x7f060025
			public const int productAddress = 2131099685;
			
			// aapt resource value: 0x7f060024
			public const int productAddressTitle = 2131099684;
			
			// aapt resource value: 0x7f060018
			public const int productDescription = 2131099672;
			
			// aapt resource value: 0x7f060023
			public const int productDetailAddressWrapper = 2131099683;
			
			// aapt resource value: 0x7f060019
			public const int productDetailContactSection = 2131099673;
			
			// aapt resource value: 0x7f06002b
			public const int productDetailEmailWrapper = 2131099691;
			
			// aapt resource value: 0x7f060042
			public const int productDetailOfferStarWrapper = 2131099714;
			
			// aapt resource value: 0x7f06001a
			public const int productDetailOffersWrapper = 2131099674;
			
			// aapt resource value: 0x7f060020
			public const int productDetailOpeningsWrapper = 2131099680;
			
			// aapt resource value: 0x7f060027
			public const int productDetailPhoneWrapper = 2131099687;
			
			// aapt resource value: 0x7f06001d
			public const int productDetailPricesWrapper = 2131099677;
			
			// aapt resource value: 0x7f06002f
			public const int productDetailWebWrapper = 2131099695;
			
			// aapt resource value: 0x7f060026
			public const int productDirections = 2131099686;
			
			// aapt resource value: 0x7f06002d
			public const int productEmail = 2131099693;
			
			// aapt resource value: 0x7f06002e
			public const int productEmailIcon = 2131099694;
			
			// aapt resource value: 0x7f060017
			public const int productImage = 2131099671;
			
			// aapt resource value: 0x7f06003d
			public const int productListMapView = 2131099709;
			
			// aapt resource value: 0x7f060034
			public const int productListView = 2131099700;
			
			// aapt resource value: 0x7f060033
			public const int productListWrapper = 2131099699;
			
			// aapt resource value: 0x7f060016
			public const int productName = 2131099670;
			
			// aapt resource value: 0x7f060045
			public const int productOfferDescription = 2131099717;
			
			// aapt resource value: 0x7f060040
			public const int productOfferDetailName = 2131099712;
			
			// aapt resource value: 0x7f060044
			public const int productOfferDetailOfferImageGallery = 2131099716;
			
			// aapt resource value: 0x7f060043
			public const int productOfferDetailOfferName = 2131099715;
			
			// aapt resource value: 0x7f06003f
			public const int productOfferDetailThumb = 2131099711;
			
			// aapt resource value: 0x7f060041
			public const int productOfferDetailTopCategory = 2131099713;
			
			// aapt resource value: 0x7f060046
			public const int productOfferRedeemButton = 2131099718;
			
			// aapt resource value: 0x7f06001c
			public const int productOffers = 2131099676;
			
			// aapt resource value: 0x7f06001b
			public const int productOffersTitle = 2131099675;
			
			// aapt resource value: 0x7f060022
			public const int productOpenings = 2131099682;
			
			// aapt resource value: 0x7f060021
			public const int productOpeningsTitle = 2131099681;
			
			// aapt resource value: 0x7f060029
			public const int productPhone = 2131099689;
			
			// aapt resource value: 0x7f06002a
			public const int productPhoneIcon = 2131099690;
			
			// aapt resource value: 0x7f060028
			public const int productPhoneTitle = 2131099688;
			
			// aapt resource value: 0x7f06001f
			public const int productPrices = 2131099679;
			
			// aapt resource value: 0x7f06001e
			public const int productPricesTitle = 2131099678;
			
			// aapt resource value: 0x7f06003c
			public const int productThumbnail = 2131099708;
			
			// aapt resource value: 0x7f060031
			public const int productWeb = 2131099697;
			
			// aapt resource value: 0x7f060032
			public const int productWebIcon = 2131099698;
			
			// aapt resource value: 0x7f060030
			public const int productWebTitle = 2131099696;
			
			// aapt resource value: 0x7f06002c
			public const int productemailTitle = 2131099692;
			
			// aapt resource value: 0x7f060008
			public const int sectionHelpText = 2131099656;
			
			// aapt resource value: 0x7f060001
			public const int sectionImage = 2131099649;
			
			// aapt resource value: 0x7f060007
			public const int sectionTagline = 2131099655;
			
			// aapt resource value: 0x7f060002
			public const int sectionTitle = 2131099650;
			
			// aapt resource value: 0x7f06004a
			public const int splashDescription = 2131099722;
			
			// aapt resource value: 0x7f060047
			public const int splashImage = 2131099719;
			
			// aapt resource value: 0x7f060048
			public const int splashTextWrapper = 2131099720;
			
			// aapt resource value: 0x7f060049
			public const int splashTitle = 2131099721;
			
			// aapt resource value: 0x7f06004b
			public const int tabText = 2131099723;
			
			// aapt resource value: 0x7f06003e
			public const int tabhost = 2131099710;
			
			// aapt resource value: 0x7f060038
			public const int textBottom = 2131099704;
			
			// aapt resource value: 0x7f060037
			public const int textTop = 2131099703;
			
			// aapt resource value: 0x7f06004c
			public const int titleBarFrame = 2131099724;
			
			// aapt resource value: 0x7f06004d
			public const int titleBarLeftContainer = 2131099725;
			
			// aapt resource value: 0x7f06004f
			public const int titleBarRightContainer = 2131099727;
			
			// aapt resource value: 0x7f060052
			public const int txtProgress = 2131099730;
			
			// aapt resource value: 0x7f060050
			public const int txtUpdating = 2131099728;
			
			// aapt resource value: 0x7f060035
			public const int widget28 = 2131099701;
			
			// aapt resource value: 0x7f06003a
			public const int widget29 = 2131099706;
			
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
			
			// aapt resource value: 0x7f030000
			public const int carouselitem = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int home = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int itinerarylistitem = 2130903042;
			
			// aapt resource value: 0x7f030003
			public const int listitemwithimage = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int offerdetail = 2130903044;
			
			// aapt resource value: 0x7f030005
			public const int offerlist = 2130903045;
			
			// aapt resource value: 0x7f030006
			public const int productdetail = 2130903046;
			
			// aapt resource value: 0x7f030007
			public const int productlist = 2130903047;
			
			// aapt resource value: 0x7f030008
			public const int productlistitem = 2130903048;
			
			// aapt resource value: 0x7f030009
			public const int productlistitemenhanced = 2130903049;
			
			// aapt resource value: 0x7f03000a
			public const int productlistitemenhancedmost = 2130903050;
			
			// aapt resource value: 0x7f03000b
			public const int productlistitemfeatured = 2130903051;
			
			// aapt resource value: 0x7f03000c
			public const int productlistmap = 2130903052;
			
			// aapt resource value: 0x7f03000d
			public const int productlisttabhost = 2130903053;
			
			// aapt resource value: 0x7f03000e
			public const int productofferdetail = 2130903054;
			
			// aapt resource value: 0x7f03000f
			public const int splash = 2130903055;
			
			// aapt resource value: 0x7f030010
			public const int tab = 2130903056;
			
			// aapt resource value: 0x7f030011
			public const int titlebar = 2130903057;
			
			// aapt resource value: 0x7f030012
			public const int updateavailable = 2130903058;
			
			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private Layout()
			{
			}
		}
		public partial class Raw
		{
			
			// aapt resource value: 0x7f050000
			public const int config = 2131034112;
			
			// aapt resource value: 0x7f050001
			public const int productdata = 2131034113;
			
			static Raw()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private Raw()
			{
			}
		}
		public partial class String
		{
			
			// aapt resource value: 0x7f080000
			public const int ApplicationName = 2131230720;
			
			// aapt resource value: 0x7f08000b
			public const int CarouselSwipeHint = 2131230731;
			
			// aapt resource value: 0x7f080007
			public const int EmailSubject = 2131230727;
			
			// aapt resource value: 0x7f080004
			public const int FilterButtonText = 2131230724;
			
			// aapt resource value: 0x7f080003
			public const int FullSearchNoResults = 2131230723;
			
			// aapt resource value: 0x7f080002
			public const int FullSearchTitle = 2131230722;
			
			// aapt resource value: 0x7f080009
			public const int HelpSplashText = 2131230729;
			
			// aapt resource value: 0x7f080008
			public const int HelpSplashTitle = 2131230728;
			
			// aapt resource value: 0x7f08000a
			public const int ListEmptyText = 2131230730;
			
			// aapt resource value: 0x7f080005
			public const int ListTabName = 2131230725;
			
			// aapt resource value: 0x7f08000c
			public const int LoadingMessage = 2131230732;
			
			// aapt resource value: 0x7f080006
			public const int MapTabName = 2131230726;
			
			// aapt resource value: 0x7f08000f
			public const int MyItinerarySectionHeading = 2131230735;
			
			// aapt resource value: 0x7f08000e
			public const int OfferRedemptionMessage = 2131230734;
			
			// aapt resource value: 0x7f080001
			public const int SearchHint = 2131230721;
			
			// aapt resource value: 0x7f08000d
			public const int YouAreHere = 2131230733;
			
			// aapt resource value: 0x7f080010
			public const int SuggestedItinerariesSectionHeading = 2131230736;
			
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
			
			// aapt resource value: 0x7f070003
			public const int ButtonText = 2131165187;
			
			// aapt resource value: 0x7f070002
			public const int CustomTheme = 2131165186;
			
			// aapt resource value: 0x7f070001
			public const int CustomWindowTitleBackground = 2131165185;
			
			// aapt resource value: 0x7f070005
			public const int ProductItemText = 2131165189;
			
			// aapt resource value: 0x7f070004
			public const int ProductItemTitle = 2131165188;
			
			// aapt resource value: 0x7f070000
			public const int Theme_Splash = 2131165184;
			
			static Style()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private Style()
			{
			}
		}
		public partial class Xml
		{
			
			// aapt resource value: 0x7f040000
			public const int searchable = 2130968576;
			
			static Xml()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private Xml()
			{
			}
		}
		
		public partial class Styleable
		{
			
			// aapt resource value: { 0x0101004c }
			public static int[] GalleryTheme = new int[] {
					16842828};
			// aapt resource value: 0
			public const int GalleryTheme_android_galleryItemBackground = 0;
			
			static Styleable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private Styleable()
			{
			}
		}
	}
}
#pragma warning restore 1591
