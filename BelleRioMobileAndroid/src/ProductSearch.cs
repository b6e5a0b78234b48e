/*
 * Shows search results for the query delivered by an Android search intent. OnCreate builds the
 * list, its empty-state text and a custom title bar with search and back buttons. It then builds
 * CustomListAdapter for the query on a thread-pool thread while a progress dialog shows. The
 * adapter is attached and the dialog dismissed on the UI thread. Tapping a result opens
 * ProductDetail with that product's DMS key.
 */
using System;
using System.Text;
using System.Threading;

using Android.App;
using Android.Content;
using Android.Database;
using Android.Net;
using Android.OS;
using Android.Widget;
using Android.Graphics;
using Android.Views;
using Android.Provider;

using BelleRio.Mobile.Shared;

namespace BelleRio.Mobile.Android
{
	[Activity(Label="@string/ApplicationName",
		ScreenOrientation=global::Android.Content.PM.ScreenOrientation.Portrait,
		Theme="@style/CustomTheme")]
	[IntentFilter(new[] { global::Android.Content.Intent.ActionSearch })]
	[MetaData("android.app.default_searchable", Value = "bellerio.mobile.android.ProductSearch")]
	[MetaData("android.app.searchable", Resource = "@xml/searchable")]
	public class ProductSearch : Activity
	{	

		CustomListAdapter _listAdapter;
		ProgressDialog _loadingDialog;

		protected override void OnCreate(Bundle bundle)
		{	

			base.OnCreate(bundle);
			
			// Android requires this request to come before SetContentView; the custom title layout
			// is applied further down.
			RequestWindowFeature(WindowFeatures.CustomTitle);
			
			_loadingDialog = new ProgressDialog(this);
			_loadingDialog.SetMessage(Resources.GetString(Resource.String.LoadingMessage));
			
			// Only search intents get a layout, so any other action leaves the activity without a
			// content view.
			if (Intent.Action == Intent.ActionSearch)
			{
			
				string query = Intent.GetStringExtra(SearchManager.Query);
				
				SetContentView(Resource.Layout.productlist);
				
				// Get views
				ListView productList = FindViewById<ListView>(Resource.Id.productListView);
				productList.ItemClick += listview_ItemClick;
				
				// Empty View
				TextView emptyView = new TextView(this);
				emptyView.SetPadding(10,10,10,10);
				emptyView.Text = Resources.GetString(Resource.String.FullSearchNoResults);
				var emptyListWrapper = FindViewById<LinearLayout>(Resource.Id.productListWrapper);
				emptyListWrapper.AddView(emptyView);
				// The list shows this text only when its adapter has no rows.
				productList.EmptyView = emptyView;
				
				// Header
				Window.SetFeatureInt(WindowFeatures.CustomTitle, Resource.Layout.titlebar);
				var titleText = (TextView)FindViewById(Resource.Id.appTitle);
				titleText.Text = Resources.GetString(Resource.String.FullSearchTitle);
				
				var rightContainer = (LinearLayout)FindViewById(Resource.Id.titleBarRightContainer);
				var logo = new ImageView(this);
				logo.SetImageResource(Resource.Drawable.search);
				logo.Click += (o, e) =>
					{
						// Opens the system search UI again so a new query can be entered.
						OnSearchRequested();
					};
				
				rightContainer.RemoveAllViews();
	        	rightContainer.AddView(logo);
				
				// Left Container
				var leftContainer = (LinearLayout)FindViewById(Resource.Id.titleBarLeftContainer);
				leftContainer.RemoveAllViews();
				
				// Add back button
				addBackButton(leftContainer);
				
				// Show the progress dialog
				_loadingDialog.Show();
				
				// Load em' up async..
				ThreadPool.QueueUserWorkItem(
					o => {
						
						// The adapter is built with the query on the worker thread, and only the
						// steps that touch views are posted back to the UI thread.
						_listAdapter = new CustomListAdapter(this, query);

						RunOnUiThread(
							delegate() {
							productList.Adapter = _listAdapter;
							_loadingDialog.Dismiss();
						});
				});
			}
		}
		
		private void addBackButton(ViewGroup layout)
		{
			var button = new ImageButton(this);
			button.SetBackgroundDrawable(this.Resources.GetDrawable(Resource.Drawable.leftarrow));
			button.Click -= goBack;
			button.Click += goBack;
			layout.AddView(button);
		}
		
		private void goBack(object sender, EventArgs e)
		{
			this.Finish();
		}

		void listview_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			
			// e.Position is the row's index in the adapter, which maps it back to its product.
			var p = _listAdapter.GetProductAtPosition(e.Position);
            var intent = new Intent(this.BaseContext, typeof(ProductDetail));
			intent.AddFlags(ActivityFlags.NewTask);
            // ProductDetail receives the DMS key under the "productKey" extra.
            intent.PutExtra("productKey", p.DMSProductKey);
            this.StartActivity(intent);	

		}
		
	}
}
