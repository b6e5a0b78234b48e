/*
 * Shows one section's products in two tabs, a list and a map, both fed from the same SQLite
 * cursor. OnResume, and the filter dialog's OK button after a change, close the old cursor and
 * call updateListAndMap. That method runs the query on a pool thread, then posts UI work in order:
 * enable or dim the map tab, rebuild the map markers, then attach a new list adapter. The filter
 * dialog is built once in OnCreateDialog and refilled in OnPrepareDialog. It holds checkboxes
 * tagged "filterID:optionID", and each click applies or removes the option in FilterHelper at once
 * and sets isDirty. OnCreate must create both tab contents before adding their specs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.GoogleMaps;
using Android.Locations;
using Android.OS;
using Android.Views;
using Android.Widget;

using BelleRio.Mobile.Shared;
using Android.Database;
using Android.Util;
using BelleRio.Mobile.Android.Custom;

namespace BelleRio.Mobile.Android
{
    [Activity(Label = "@string/ApplicationName",
       Theme = "@style/CustomTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ProductListTabs : MapActivity
    {
        #region Private Fields
        //
        // list and map sources
        //
        ProductListCursorAdapter _listAdapter;
        /// <summary>
        /// The cursor is shared by the background query, populateMap and the list adapter, and it
        /// is replaced on every update. The previous one must be unmanaged and closed first, which
        /// is done in OnResume, ProcessAppliedFilters and OnDestroy.
        /// </summary>
        ICursor _cursor;

        //
        // their views
        //
        ListView _productList;
        /// <summary>
        /// Holds the first visible row. OnPause saves it and each reload restores it, so the list
        /// keeps its place after returning from a detail page or applying filters.
        /// </summary>
        int _listPosition;

        MapView _productListMap;

        //
        // local vars
        //
        int _sectionKey;
        /// <summary>
        /// The section picked by _sectionKey. It supplies the product types and category groups
        /// that the query uses.
        /// </summary>
        Section _productSection;

        /// <summary>
        /// Shown at the start of each update and dismissed only after the list adapter is attached.
        /// </summary>
        ProgressDialog _loadingDialog;
        TabHost _tabhost;
        /// <summary>
        /// Kept so the map tab's label can be greyed out when a query returns no rows.
        /// </summary>
        TextView _mapText;

        // for mapping
        LocationTracker _locationTrackerIfAvailable;

        /// <summary>
        /// Set by ApplyFilterOption and UnapplyFilterOption. ProcessAppliedFilters reruns the query
        /// only when this is true.
        /// </summary>
        bool isDirty = false;
        #endregion

        #region Activity Events

        /// <summary>
        /// Called when the activity is first created.
        /// </summary>
        /// <param name="bundle">Bundle.</param>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);


            // Window features must be requested before SetContentView. The custom title layout is
            // attached afterwards, in SetFeatureInt.
            RequestWindowFeature(WindowFeatures.CustomTitle | WindowFeatures.Progress); // sets which title is being used
            _loadingDialog = new ProgressDialog(this);
            _loadingDialog.SetMessage(Resources.GetString(Resource.String.ProductListLoadingDialog));

            SetContentView(Resource.Layout.ProductListTabs); // sets tab layout

            Window.SetFeatureInt(WindowFeatures.CustomTitle, Resource.Layout.ProductTitle);

            // create tabs
            _tabhost = (TabHost)FindViewById(Resource.Id.tabhost);
            // A TabHost found by id, rather than through a TabActivity, must have Setup called
            // before any tab is added.
            _tabhost.Setup();

            // When the extra is missing, this falls back to 0, the first section.
            _sectionKey = this.Intent.GetIntExtra(
                "sectionid",
                default(int));

            _productSection = AppConfig.Sections[_sectionKey];

            var title = (TextView)FindViewById(Resource.Id.txtTitle);

            title.Text = _productSection.Title;

            // create list tab
            TabHost.TabSpec spec;

            spec = _tabhost.NewTabSpec("List");

            //// use layout/tab_listview component to display both icon & txt, must use custom view to set icon size
            var listTabIndicator = LayoutInflater.From(this).Inflate(Resource.Layout.tab_listview, (ViewGroup)null);

            //// must center the icon, so need to use layout/tab_listview to get around tab spec restriction
            listTabIndicator.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.listview_tab));

            var listText = (TextView)listTabIndicator.FindViewById(Resource.Id.itemTextView);

            listText.Text = Resources.GetString(Resource.String.ProductListTabText1);

            // hack to redraw tab properly
            listText.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.textview_background));

            spec.SetIndicator(listTabIndicator);

            // The list view is inflated into the tab content by this call. It must come before
            // SetContent, which looks the view up by Resource.Id.ProductList.
            SetupProductList();
            spec.SetContent(Resource.Id.ProductList);
            _tabhost.AddTab(spec);

            // create map tab
            spec = _tabhost.NewTabSpec("Map");

            //// use layout/tab_listview to display both icon & txt
            var mapTabIndicator = LayoutInflater.From(this).Inflate(Resource.Layout.tab_listview, (ViewGroup)null);

            //// must center the icon, so need to use layout/tab_listview to get around tab spec restriction
            mapTabIndicator.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.listview_tab));

            _mapText = (TextView)mapTabIndicator.FindViewById(Resource.Id.itemTextView);
            _mapText.Text = Resources.GetString(Resource.String.ProductListTabText2);
            spec.SetIndicator(mapTabIndicator);

            // Likewise inflates the map before SetContent refers to Resource.Id.Map.
            _productListMap = GetProductListMap();
            // Turns off the zoom controls that GetProductListMap enabled, so the map ends up
            // without built-in zoom controls.
            _productListMap.SetBuiltInZoomControls(false);
            spec.SetContent(Resource.Id.Map);

            _tabhost.AddTab(spec);

            _tabhost.CurrentTab = 2;

            // set title bar
            addTitleBarButtons(_sectionKey);

            // kick off location tracking
            try
            {
                // "location" is the value of Context.LocationService. The cast with "as" gives
                // null for anything else, and any exception is swallowed, so the map works without
                // a tracker; every later use checks the tracker for null.
                var locMgr = GetSystemService("location") as LocationManager;
                if (locMgr != null)
                {
                    _locationTrackerIfAvailable = new LocationTracker(locMgr);
                }
            }
            catch { }
        }


        /// <summary>
        /// Called when activity is resumed from a paused state.
        /// </summary>
        protected override void OnResume()
        {

            base.OnResume();

            // dispose of the old cursor
            if (_cursor != null)
            {
                // Managing stops before the cursor is closed, so the activity does not later try
                // to requery or close a cursor that is already closed.
                this.StopManagingCursor(_cursor);
                _cursor.Close();
            }

            // OnResume also runs right after OnCreate, so this is where the first load happens as
            // well as each reload.
            updateListAndMap();

            // resume location manager
            if (_locationTrackerIfAvailable != null)
            {
                try
                {
                    _locationTrackerIfAvailable.OnResume();
                }
                catch { }
            }
        }

        /// <summary>
        /// Called when the activity is closed to a paused state.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();

            // Saved here so that the next updateListAndMap can scroll back to the same row.
            _listPosition = _productList.FirstVisiblePosition;

            if (_locationTrackerIfAvailable != null)
            {
                try
                {
                    _locationTrackerIfAvailable.OnPause();
                }
                catch { }
            }
        }

        protected override void OnDestroy()
        {
            // Closes the last cursor the activity created.
            if (_cursor != null)
            {
                this.StopManagingCursor(_cursor);
                _cursor.Close();
            }

            base.OnDestroy();
        }

        #endregion 


        #region Map & List

        /// <summary>
        /// Creates the list tab content.
        /// </summary>
        private void SetupProductList()
        {
            // inflate the content onto the first tabs
            LayoutInflater.From(this).Inflate(Resource.Layout.ProductList, _tabhost.TabContentView, true);

            // Found only after the inflation above has added it to the tab content.
            _productList = (ListView)FindViewById(Resource.Id.ProductList);

            // set empty view
            var emptyView = new TextView(this);
            emptyView.SetPadding(10, 10, 10, 10);
            // A null EmptyText falls back to the default string. The ListView shows this view
            // whenever its adapter has no rows.
            emptyView.Text = AppConfig.Sections[_sectionKey].EmptyText ?? Resources.GetString(Resource.String.ProductListEmptyText);
            (FindViewById<LinearLayout>(Resource.Id.LinearLayoutEmpty)).AddView(emptyView);
            _productList.EmptyView = emptyView;

            // Removing the handler before adding it keeps a single handler attached if this method
            // runs again.
            _productList.ItemClick -= listview_ItemClick;
            _productList.ItemClick += listview_ItemClick;

            // reloads applied filters to original defaults
            FilterHelper.ApplyDefaultFilters(new FilterRetriever(_sectionKey, new AppConfig()), _sectionKey);

        }

        /// <summary>
        /// List view item click handler. Opens the product detail view for the given item.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listview_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The row view's Tag must convert to the product's int key.
            var productKey = Convert.ToInt32(e.View.Tag);

            // Android requires the NewTask flag when an activity is started from a non-activity
            // context, and BaseContext is such a context.
            var intent = new Intent(this.BaseContext, typeof(ProductDetail));
            intent.AddFlags(ActivityFlags.NewTask);

            intent.PutExtra("productKey", productKey);

            StartActivity(intent);
        }

        /// <summary>
        /// Creates the map tab content.
        /// </summary>
        /// <returns></returns>
        private MapView GetProductListMap()
        {
            LayoutInflater.From(this).Inflate(Resource.Layout.ProductLocationsMap, _tabhost.TabContentView, true);

            var mapView = FindViewById<MapView>(Resource.Id.Map);
            mapView.Clickable = true;
            mapView.SetBuiltInZoomControls(true);

            // default to the configured map centre
            var center = new GeoPoint((int)(AppConfig.Settings.MapDefaultLat * 1E6), (int)(AppConfig.Settings.MapDefaultLon * 1E6));

            // GeoPoint takes microdegrees, so the configured degrees were multiplied by 1E6 and
            // truncated; a latitude of 51.4545 becomes 51454500.
            mapView.Controller.SetCenter(center);

            return mapView;
        }

        protected override bool IsRouteDisplayed
        {
            get
            {
                // MapActivity requires this property; false reports that no route is drawn.
                return false;
            }
        }

        private void updateListAndMap()
        {
            // The dialog is shown on the UI thread before the work is queued.
            _loadingDialog.Show();

            // null means the query is not limited to an itinerary. For the "ITIN" section, the
            // first suggested itinerary whose filter option is applied supplies the product keys.
            IEnumerable<int> selectedItineraryProductKeysIfAny = null;
            if (AppConfig.Sections[_sectionKey].ID == "ITIN")
            {
                foreach (var suggestedItineraryProductKeys in new StaticSuggestedItinerariesRetriever(AppConfig.Settings.DataChannel).GetSuggestedItineraries())
                {
                    // GetIdFromName turns the itinerary's name into the option ID that IsApplied
                    // checks.
                    if (FilterHelper.IsApplied(_sectionKey, "ITIN", FilterHelper.GetIdFromName(suggestedItineraryProductKeys.Key)))
                    {
                        selectedItineraryProductKeysIfAny = suggestedItineraryProductKeys.Value;
                        break;
                    }
                }
            }

            // The query and the cursor are built on a pool thread. Every view change is posted
            // with RunOnUiThread, and those posts run in the order they are queued.
            ThreadPool.QueueUserWorkItem(o =>
            {
                var query = DataHelper.GetProductListQuery(
                        _productSection.ProductTypes,
                        _productSection.CategoryGroupsIfAny,
                        _sectionKey,
                        AppConfig.Sections[_sectionKey].Sorters,
                        selectedItineraryProductKeysIfAny,
                        false);

                //
                // perform query on local thread
                //
                ProductData data = new ProductData(this);
                // Replaces the shared cursor; each caller closes the previous one before calling
                // this method.
                _cursor = data.ReadableDatabase.RawQuery(query, null);

                // Child 1 is the map tab because it was added second.
                var mapTab = _tabhost.TabWidget.GetChildTabViewAt(1);

                RunOnUiThread(() =>
                {
                    // With no rows the map tab is disabled, its background alpha drops to 100 of
                    // 255, and the label turns dark grey. Otherwise the tab is enabled and fully
                    // opaque with a white label.
                    if (_cursor.Count == 0)
                    {
                        mapTab.Enabled = false;
                        mapTab.Background.SetAlpha(100);
                        _mapText.SetTextColor(new Color(55, 55, 55));
                    }
                    else
                    {
                        mapTab.Enabled = true;
                        mapTab.Background.SetAlpha(255);
                        _mapText.SetTextColor(new Color(255, 255, 255));
                    }
                });
                // Ties the cursor to the activity's lifecycle until StopManagingCursor is called
                // before it is closed.
                this.StartManagingCursor(_cursor);

                //
                // populate map (must occur on local thread to retrieve cursor values)
                //
                populateMap(_sectionKey);

                // Queued after the marker work that populateMap posts, so the map is rebuilt
                // before the list adapter is swapped and the loading dialog closes.
                RunOnUiThread(() =>
                {
                    _listAdapter = new ProductListCursorAdapter(this, _cursor, _sectionKey, new SQLiteProductRetriever(new AppConfig().GetSystemDatabasePath()));
                    _productList.Adapter = _listAdapter;
                    // Restores the row saved in OnPause; on the first load this is 0, the top of
                    // the list.
                    _productList.SetSelectionFromTop(_listPosition, 0);

                    _loadingDialog.Dismiss();
                });

            });
        }


        #endregion

        #region Filters & Button
        /// <summary>
        /// Creates the filter dialog.
        /// </summary>
        /// <param name="sectionKey"></param>
        /// <returns></returns>
        protected override Dialog OnCreateDialog(int sectionKey)
        {
            // Android calls OnCreateDialog once per dialog id and caches the result. The id is the
            // section key that addFilterButton passes to ShowDialog, and OnPrepareDialog runs
            // before every showing.
            var builder = new AlertDialog.Builder(this);
            builder.SetTitle(Resources.GetString(Resource.String.ProductListFilterTitlebarText));

            // Set layout of filters
            var layout = new LinearLayout(this);
            layout.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.FillParent, LinearLayout.LayoutParams.FillParent);
            layout.Orientation = Orientation.Vertical;
            // The id lets OnPrepareDialog find this layout again inside the cached dialog.
            layout.Id = Resource.Id.LinearLayoutForFilters;

            var scrollView = new ScrollView(this);
            scrollView.AddView(layout);

            builder.SetView(scrollView);
            // Each checkbox click has already applied or removed its option, so Cancel leaves
            // those changes in place; only OK reruns the query.
            builder.SetPositiveButton("OK", ProcessAppliedFilters);
            builder.SetNegativeButton("Cancel", delegate(object o, DialogClickEventArgs e) { });

            return builder.Create();
        }

        protected override void OnPrepareDialog(int sectionKey, Dialog dialog)
        {
            base.OnPrepareDialog(sectionKey, dialog);
 
            var layout = (LinearLayout)dialog.FindViewById(Resource.Id.LinearLayoutForFilters);

            // The checkboxes are rebuilt on every showing, so they reflect the current filter
            // state.
            layout.RemoveAllViews();

            var filters = FilterHelper.GetFilters(new FilterRetriever(sectionKey, new AppConfig()));

            // A filter is shown only if it has more than one non-protected option. For example,
            // one open option plus any number of protected ones hides the whole filter, but a
            // filter that is shown lists all of its options, protected ones included.
            foreach (var filter in filters.Where(f => f.Options.Where(o => !o.Protected).Count() > 1))
            {
                var filterName = new TextView(this);

                var optionList = new LinearLayout(this);

                optionList.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
                optionList.Orientation = Orientation.Vertical;
                filterName.SetPadding(10, 10, 10, 10);
                filterName.Text = filter.Name;

                foreach (var filterOption in filter.Options)
                {
                    var checkBox = new CheckBox(this);
                    var name = filterOption.Name;

                    // An OPENINGS option's Value is a count of seconds from a fixed reference
                    // date. A Value of 86400 shows the day after that date, appended as " - d
                    // MMM".
                    if (filter.ID == "OPENINGS" && !string.IsNullOrWhiteSpace(filterOption.Value))
                    {

                        var referenceDate = new DateTime(2001, 1, 1, 0, 0, 0);
                        var from = referenceDate.AddSeconds(Convert.ToDouble(filterOption.Value));
                        name += " - " + from.ToString("d MMM");

                    }

                    checkBox.SetText(name, TextView.BufferType.Normal);
                    // The tag is split on ':' later, so a filter or option ID containing ':' would
                    // not come back whole.
                    checkBox.Tag = filter.ID + ":" + filterOption.ID;
                    checkBox.Click += processFilterOptionClick;
                    optionList.AddView(checkBox);

                    // Sets every box added so far from the applied state; the last pass of the
                    // loop covers all of them.
                    refreshFilterOptions(optionList);
                }

                layout.AddView(filterName);
                layout.AddView(optionList);
            }
        }

        private void processFilterOptionClick(object sender, EventArgs e)
        {
            var checkBox = (CheckBox)sender;
            // Recovers the two IDs that OnPrepareDialog joined with ':'.
            var tagParts = checkBox.Tag.ToString().Split(':');
            var filterID = tagParts[0];
            var filterOptionID = tagParts[1];

            if (checkBox.Checked)
            {
                ApplyFilterOption(filterID, filterOptionID);
            }
            else
            {
                UnapplyFilterOption(filterID, filterOptionID);
            }

            // Rereads every box in this filter from FilterHelper, so any change that adding or
            // removing an option made to its siblings shows up.
            refreshFilterOptions((LinearLayout)checkBox.Parent);
        }

        private void refreshFilterOptions(LinearLayout filterOptionList)
        {
            for (int i = 0; i < filterOptionList.ChildCount; i++)
            {
                var checkBox = (CheckBox)filterOptionList.GetChildAt(i);
                var tagParts = checkBox.Tag.ToString().Split(':');

                var filterID = tagParts[0];
                var filterOptionID = tagParts[1];

                // When filter options are being initially displayed, check the box
                // if it is already in the list of applied filter options.
                if (FilterHelper.IsApplied(_sectionKey, filterID, filterOptionID))
                {
                    checkBox.Checked = true;
                }
                else
                {
                    checkBox.Checked = false;
                }
            }
        }
        /// <summary>
        /// allow global button
        /// </summary>
        /// <param name="sectionKey"></param>
        private void addTitleBarButtons(int sectionKey)
        {
            var layout = (LinearLayout)FindViewById(Resource.Id.titleBarButtonsLayout);

            layout.RemoveAllViews();

            // The filter button appears only if the section has filters.
            if (FilterHelper.SectionUsesFilters(new FilterRetriever(_sectionKey, new AppConfig())))
            {
                addFilterButton(layout);
            }
            var layout2 = (LinearLayout)FindViewById(Resource.Id.titleBarButton2Layout);
            layout2.RemoveAllViews();
            addBackButton(layout2);
        }
        /// <summary>
        /// Adds the back button.
        /// </summary>
        /// <param name="layout"></param>
        private void addBackButton(ViewGroup layout)
        {
            var backButton = new ImageButton(this);

            backButton.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.back_button));

            backButton.Click -= goBack;
            backButton.Click += goBack;

            layout.AddView(backButton);
        }

        private void goBack(object sender, EventArgs e)
        {
            this.Finish();
        }
        /// <summary>
        /// Adds the filter button.
        /// </summary>
        /// <param name="layout"></param>
        private void addFilterButton(ViewGroup layout)
        {
            var button = new Button(this, null, Resource.Style.FilterButton);

            button.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.FilterButtonState));

            button.SetPadding(10, 0, 0, 0);

            // A null FilterButtonText falls back to the default label, while an empty string
            // leaves the section without a filter button.
            button.Text = AppConfig.Sections[_sectionKey].FilterButtonText ?? Resources.GetString(Resource.String.ProductListFilterTitlebarText);

            if (button.Text == "")
                return;

            button.Click += delegate(object s, EventArgs args)
            {
                // The section key doubles as the dialog id, and it reaches OnCreateDialog and
                // OnPrepareDialog as their sectionKey.
                ShowDialog(_sectionKey);
            };

            layout.AddView(button);
        }

        /// <summary>
        /// Adds the filter option.
        /// </summary>
        /// <param name="filterTypeID">Filter type ID.</param>
        /// <param name="filterOptionID">Filter option ID.</param>
        private void ApplyFilterOption(string filterTypeID, string filterOptionID)
        {
            // Both IDs come from a checkbox tag, and a blank part makes the method throw before
            // any lookup.
            if (string.IsNullOrWhiteSpace(filterTypeID))
            {
                throw new ArgumentException("filterTypeID must not be null, empty, or whitespace");
            }

            if (string.IsNullOrWhiteSpace(filterOptionID))
            {
                throw new ArgumentException("filterOptionID must not be null, empty, or whitespace");
            }

            // First throws InvalidOperationException when no filter or option matches the ID.
            var filterType = AppConfig.Filters.First(f => f.ID == filterTypeID);
            var filterOption = filterType.Options.First(o => o.ID == filterOptionID);

            // The last argument is true only when the filter type belongs to a Group.
            FilterHelper.AddFilterOption(filterOption, _sectionKey, filterTypeID, filterType.Group == null ? false : true);

            isDirty = true;
        }

        /// <summary>
        /// Unapplies the filter option.
        /// </summary>
        /// <param name="filterTypeID">Filter type ID.</param>
        /// <param name="filterOptionID">Filter option ID.</param>
        private void UnapplyFilterOption(string filterTypeID, string filterOptionID)
        {
            if (string.IsNullOrWhiteSpace(filterTypeID))
            {
                throw new ArgumentException("filterTypeID must not be null, empty, or whitespace");
            }

            if (string.IsNullOrWhiteSpace(filterOptionID))
            {
                throw new ArgumentException("filterOptionID must not be null, empty, or whitespace");
            }

            var filterType = AppConfig.Filters.First(f => f.ID == filterTypeID);
            var filterOption = filterType.Options.First(o => o.ID == filterOptionID);

            FilterHelper.RemoveFilterOption(filterOption, _sectionKey, filterTypeID);

            isDirty = true;
        }

        /// <summary>
        /// OK with no option changed keeps the current cursor and list.
        /// </summary>
        void ProcessAppliedFilters(object sender, DialogClickEventArgs e)
        {
            if (isDirty)
            {
                // dispose of the old cursor
                if (_cursor != null)
                {
                    this.StopManagingCursor(_cursor);
                    _cursor.Close();
                }

                updateListAndMap();
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Adds the markers to a map's marker list. Assumes data retrieval methods will be compatible with e.g., value cast operations 
        /// </summary>
        /// <param name="sectionKey"></param>
        private void populateMap(int sectionKey)
        {
            System.Console.WriteLine("Processing map items");

            // set map content - get source from app's common data function
            Drawable standardProductMarker = Resources.GetDrawable(Resource.Drawable.pin_map_location_red);
            Drawable itineraryProductMarker = Resources.GetDrawable(Resource.Drawable.pin_map_location_blue);
            Drawable youAreHereMarker = Resources.GetDrawable(Resource.Drawable.youarehere);

            // The whole map rebuild runs on the UI thread, and the cursor is read inside it.
            RunOnUiThread(() =>
            {
                _productListMap.Overlays.Clear();

                var markerOverlay = new MarkerOverlay(standardProductMarker, _productListMap);

                // draw around product in list
                _cursor.MoveToFirst();
                // Walks all Count rows from the first. Columns are read by position, so 1 is the
                // key, 3 the title, 9 and 10 the latitude and longitude, and 11 a nonzero
                // itinerary flag. These indexes must match the column order of
                // DataHelper.GetProductListQuery.
                for (int i = 0; i < _cursor.Count; i++)
                {
                    var key = _cursor.GetInt(1);
                    var title = _cursor.GetString(3);
                    var lat = _cursor.GetDouble(9);
                    var lon = _cursor.GetDouble(10);
                    bool isItinerary = _cursor.GetInt(11) == 0 ? false : true;

                    // Itinerary rows get the blue pin; other rows pass null instead of a marker of
                    // their own.
                    markerOverlay.AddMarker(
                        new GeoPoint((int)(lat * 1E6), (int)(lon * 1E6)),
                        title,
                        key.ToString(),
                        isItinerary ? itineraryProductMarker : null);

                    _cursor.MoveToNext();
                }


                // draw user's last known location
                if (_locationTrackerIfAvailable != null)
                {
                    Location location;

                    try { location = _locationTrackerIfAvailable.LastRecordedLocation; }
                    catch { location = null; }

                    if (location != null)
                    {
                        try
                        {
                            // The "-1" key keeps the you-are-here marker apart from real product
                            // keys.
                            markerOverlay.AddMarker(
                                new GeoPoint((int)(location.Latitude * 1E6), (int)(location.Longitude * 1E6)),
                                Resources.GetString(Resource.String.YouAreHereMarkerTitle),
                                "-1",
                                youAreHereMarker);
                        }
                        catch { }
                    }
                }

                // With no rows the map falls back to the configured centre at zoom 10; otherwise
                // it centres and zooms to fit the markers.
                if (_cursor.Count == 0)
                {
                    var center = new GeoPoint((int)(AppConfig.Settings.MapDefaultLat * 1E6), (int)(AppConfig.Settings.MapDefaultLon * 1E6));

                    _productListMap.Controller.SetCenter(center);
                    _productListMap.Controller.SetZoom(10);
                }
                else
                {
                    markerOverlay.CenterAndZoomOverMarkers();
                }

                // The overlay is added only once all of its markers are in place.
                _productListMap.Overlays.Add(markerOverlay);
            });
        }

        #endregion
    }
}
