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
			
			// aapt resource value: 0x7f02002c
			public const int FilterButtonState = 2130837548;
			
			// aapt resource value: 0x7f02002d
			public const int back = 2130837549;
			
			// aapt resource value: 0x7f02002e
			public const int back_button = 2130837550;
			
			// aapt resource value: 0x7f02002f
			public const int balloon_overlay = 2130837551;
			
			// aapt resource value: 0x7f020030
			public const int carat = 2130837552;
			
			// aapt resource value: 0x7f020031
			public const int greenBox = 2130837553;
			
			// aapt resource value: 0x7f020032
			public const int listview_tab = 2130837554;
			
			// aapt resource value: 0x7f020033
			public const int loading = 2130837555;
			
			// aapt resource value: 0x7f020034
			public const int no_image_list = 2130837556;
			
			// aapt resource value: 0x7f020035
			public const int pin_map_location_blue = 2130837557;
			
			// aapt resource value: 0x7f020036
			public const int pin_map_location_red = 2130837558;
			
			// aapt resource value: 0x7f020037
			public const int star = 2130837559;
			
			// aapt resource value: 0x7f020038
			public const int starYellow = 2130837560;
			
			// aapt resource value: 0x7f020039
			public const int textview_background = 2130837561;
			
			// aapt resource value: 0x7f02003a
			public const int whiteBox = 2130837562;
			
			// aapt resource value: 0x7f02003b
			public const int youarehere = 2130837563;
			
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
			
			// aapt resource value: 0x7f060054
			public const int CarouselItemImageView = 2131099732;
			
			// aapt resource value: 0x7f060055
			public const int CarouselItemTextView = 2131099733;
			
			// aapt resource value: 0x7f060056
			public const int Item2 = 2131099734;
			
			// aapt resource value: 0x7f060057
			public const int Item3 = 2131099735;
			
			// aapt resource value: 0x7f060058
			public const int Item8 = 2131099736;
			
			// aapt resource value: 0x7f060059
			public const int LinearLayoutEmpty = 2131099737;
			
			// aapt resource value: 0x7f06005a
			public const int LinearLayoutForFilters = 2131099738;
			
			// aapt resource value: 0x7f06005b
			public const int Map = 2131099739;
			
			// aapt resource value: 0x7f06005c
			public const int ProductDetailTitlebarLayout = 2131099740;
			
			// aapt resource value: 0x7f06005d
			public const int ProductList = 2131099741;
			
			// aapt resource value: 0x7f06005e
			public const int btnUpdateCancel = 2131099742;
			
			// aapt resource value: 0x7f06005f
			public const int guideCarouselImage = 2131099743;
			
			// aapt resource value: 0x7f060060
			public const int guideCarouselTitle = 2131099744;
			
			// aapt resource value: 0x7f060061
			public const int includedTitlebar = 2131099745;
			
			// aapt resource value: 0x7f060062
			public const int itemTextView = 2131099746;
			
			// aapt resource value: 0x7f060063
			public const int itinerary_text = 2131099747;
			
			// aapt resource value: 0x7f060064
			public const int ivList = 2131099748;
			
			// aapt resource value: 0x7f060065
			public const int offerslistdescription = 2131099749;
			
			// aapt resource value: 0x7f060066
			public const int offerslistheading = 2131099750;
			
			// aapt resource value: 0x7f060067
			public const int offerslistimage = 2131099751;
			
			// aapt resource value: 0x7f060068
			public const int productDetailAddressLabel = 2131099752;
			
			// aapt resource value: 0x7f060069
			public const int productDetailAddressLayout = 2131099753;
			
			// aapt resource value: 0x7f06006a
			public const int productDetailCategory = 2131099754;
			
			// aapt resource value: 0x7f06006b
			public const int productDetailDateTimeLabel = 2131099755;
			
			// aapt resource value: 0x7f06006c
			public const int productDetailDateTimeLayout = 2131099756;
			
			// aapt resource value: 0x7f06006d
			public const int productDetailDescription = 2131099757;
			
			// aapt resource value: 0x7f06006e
			public const int productDetailEmail = 2131099758;
			
			// aapt resource value: 0x7f06006f
			public const int productDetailEmailLabel = 2131099759;
			
			// aapt resource value: 0x7f060070
			public const int productDetailEmailLayout = 2131099760;
			
			// aapt resource value: 0x7f060071
			public const int productDetailGuidePricesLayout = 2131099761;
			
			// aapt resource value: 0x7f060072
			public const int productDetailImageGallery = 2131099762;
			
			// aapt resource value: 0x7f060073
			public const int productDetailItinLayout = 2131099763;
			
			// aapt resource value: 0x7f060074
			public const int productDetailName = 2131099764;
			
			// aapt resource value: 0x7f060075
			public const int productDetailNavigate = 2131099765;
			
			// aapt resource value: 0x7f060076
			public const int productDetailOfferContainer = 2131099766;
			
			// aapt resource value: 0x7f060077
			public const int productDetailOfferDescription = 2131099767;
			
			// aapt resource value: 0x7f060078
			public const int productDetailOfferImage = 2131099768;
			
			// aapt resource value: 0x7f060079
			public const int productDetailOfferLayout = 2131099769;
			
			// aapt resource value: 0x7f06007a
			public const int productDetailOfferTitle = 2131099770;
			
			// aapt resource value: 0x7f06007b
			public const int productDetailPhone = 2131099771;
			
			// aapt resource value: 0x7f06007c
			public const int productDetailPhoneLabel = 2131099772;
			
			// aapt resource value: 0x7f06007d
			public const int productDetailPhoneLayout = 2131099773;
			
			// aapt resource value: 0x7f06007e
			public const int productDetailPriceLabel = 2131099774;
			
			// aapt resource value: 0x7f06007f
			public const int productDetailPriceLayout = 2131099775;
			
			// aapt resource value: 0x7f060080
			public const int productDetailRating = 2131099776;
			
			// aapt resource value: 0x7f060081
			public const int productDetailWebsite = 2131099777;
			
			// aapt resource value: 0x7f060082
			public const int productDetailWebsiteLabel = 2131099778;
			
			// aapt resource value: 0x7f060083
			public const int productDetailWebsiteLayout = 2131099779;
			
			// aapt resource value: 0x7f060084
			public const int productListCustomDetail = 2131099780;
			
			// aapt resource value: 0x7f060085
			public const int productListTitle = 2131099781;
			
			// aapt resource value: 0x7f060086
			public const int profile_pic = 2131099782;
			
			// aapt resource value: 0x7f060087
			public const int progressBar1 = 2131099783;
			
			// aapt resource value: 0x7f060088
			public const int text2 = 2131099784;
			
			// aapt resource value: 0x7f060089
			public const int text3 = 2131099785;
			
			// aapt resource value: 0x7f06008a
			public const int titleBarButton2Layout = 2131099786;
			
			// aapt resource value: 0x7f06008b
			public const int titleBarButtonsLayout = 2131099787;
			
			// aapt resource value: 0x7f06008c
			public const int title_text = 2131099788;
			
			// aapt resource value: 0x7f06008d
			public const int txtTitle = 2131099789;
			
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
			
			// aapt resource value: 0x7f030013
			public const int CarouselItem = 2130903059;
			
			// aapt resource value: 0x7f030014
			public const int ItineraryList = 2130903060;
			
			// aapt resource value: 0x7f030015
			public const int ListItemTemplate = 2130903061;
			
			// aapt resource value: 0x7f030016
			public const int MyTitleBar = 2130903062;
			
			// aapt resource value: 0x7f030017
			public const int OfferDetail = 2130903063;
			
			// aapt resource value: 0x7f030018
			public const int ProductDetail = 2130903064;
			
			// aapt resource value: 0x7f030019
			public const int ProductDetailOffer = 2130903065;
			
			// aapt resource value: 0x7f03001a
			public const int ProductDetailTitlebar = 2130903066;
			
			// aapt resource value: 0x7f03001b
			public const int ProductList = 2130903067;
			
			// aapt resource value: 0x7f03001c
			public const int ProductListItem = 2130903068;
			
			// aapt resource value: 0x7f03001d
			public const int ProductListTabs = 2130903069;
			
			// aapt resource value: 0x7f03001e
			public const int ProductLocationsMap = 2130903070;
			
			// aapt resource value: 0x7f03001f
			public const int ProductTitle = 2130903071;
			
			// aapt resource value: 0x7f030020
			public const int SuggestedItineraryListItem = 2130903072;
			
			// aapt resource value: 0x7f030021
			public const int guidecarouselitem = 2130903073;
			
			// aapt resource value: 0x7f030022
			public const int offerslistitem = 2130903074;
			
			// aapt resource value: 0x7f030023
			public const int tab_listview = 2130903075;
			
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
			
			// aapt resource value: 0x7f080011
			public const int ProductDetailEmailSubject = 2131230737;
			
			// aapt resource value: 0x7f080012
			public const int ProductListEmptyText = 2131230738;
			
			// aapt resource value: 0x7f080013
			public const int ProductListFilterTitlebarText = 2131230739;
			
			// aapt resource value: 0x7f080014
			public const int ProductListLoadingDialog = 2131230740;
			
			// aapt resource value: 0x7f080015
			public const int ProductListTabText1 = 2131230741;
			
			// aapt resource value: 0x7f080016
			public const int ProductListTabText2 = 2131230742;
			
			// aapt resource value: 0x7f080017
			public const int YouAreHereMarkerTitle = 2131230743;
			
			// aapt resource value: 0x7f080018
			public const int itinerary_description1 = 2131230744;
			
			// aapt resource value: 0x7f080019
			public const int itinerary_description2 = 2131230745;
			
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
			
			// aapt resource value: 0x7f070006
			public const int FilterButton = 2131165190;
			
			// aapt resource value: 0x7f070007
			public const int MapInfoView = 2131165191;
			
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
