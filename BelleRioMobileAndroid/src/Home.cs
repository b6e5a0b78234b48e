/*
 * Shows the configured sections as a carousel of images, with a search button in the custom title
 * bar and the selected section's title and tagline below. Selection events, the previous and next
 * buttons and the first call in OnCreate all go through showSection, so the text follows the
 * centred item. A tap goes through loadSection, which either hands off to a named screen loader or
 * opens ProductListTabs with the section's index. On a fresh start the activity also opens
 * UpdateAvailable.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

using BelleRio.Mobile.Shared;
using BelleRio.Mobile.Android.Activities;

namespace BelleRio.Mobile.Android
{
    /// <summary>
    /// The launcher: a carousel of the configured sections. Tapping a section opens it.
    /// </summary>
    [Activity(Label = "@string/ApplicationName", MainLauncher = true, Icon = "@drawable/icon",
    Theme = "@style/CustomTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class Home : Activity
    {
        Gallery _carousel;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            RequestWindowFeature(WindowFeatures.CustomTitle);
            SetContentView(Resource.Layout.home);
            Window.SetFeatureInt(WindowFeatures.CustomTitle, Resource.Layout.titlebar);

            FindViewById<TextView>(Resource.Id.appTitle).Text = AppConfig.Settings.AppTitle;

            var rightContainer = FindViewById<LinearLayout>(Resource.Id.titleBarRightContainer);
            rightContainer.RemoveAllViews();
            var search = new ImageView(this);
            search.SetImageResource(Resource.Drawable.search);
            search.Click += (o, e) => OnSearchRequested();
            rightContainer.AddView(search);

            // each section's image is the drawable named by its Image file name
            var imageResourceIds = AppConfig.Sections
                .Select(s => s.Image.Split('/').Last().Split(new[] { ".png" }, StringSplitOptions.None)[0])
                .Select(name => Resources.GetIdentifier(name, "drawable", PackageName))
                .ToList();
            var width = Resources.DisplayMetrics.WidthPixels;

            _carousel = FindViewById<Gallery>(Resource.Id.customgallery);
            // Image ids are resolved just above: an Image of "img/sections/beach.png" is cut to
            // "beach" and looked up as a drawable, and GetIdentifier gives 0 when no such drawable
            // exists. Item height is three quarters of the screen width, so a 480 pixel wide
            // screen gives 360.
            _carousel.Adapter = new MemoryFriendlyCarouselAdapter(this, imageResourceIds, width, width * 3 / 4);
            _carousel.ItemSelected += (o, e) => showSection(e.Position);
            _carousel.ItemClick += (o, e) => loadSection(e.Position);

            FindViewById(Resource.Id.carouselPrevious).Click += (o, e) => moveCarousel(-1);
            FindViewById(Resource.Id.carouselNext).Click += (o, e) => moveCarousel(1);
            // Fills the text before any selection event arrives; this indexes Sections[0], so at
            // least one section is expected.
            showSection(0);

            // savedInstanceState is null only when the activity starts fresh, so the update screen
            // is not opened again when the activity is recreated.
            if (savedInstanceState == null)
            {
                StartActivityForResult(new Intent(this, typeof(UpdateAvailable)), 0);
            }
        }

        private void moveCarousel(int step)
        {
            var position = _carousel.SelectedItemPosition + step;
            // Steps past either end are ignored: at position 0 a step of -1 gives -1, and nothing
            // changes.
            if (position < 0 || position >= AppConfig.Sections.Count)
            {
                return;
            }
            _carousel.SetSelection(position);
            // The text is updated directly here instead of relying on the gallery's selection
            // event.
            showSection(position);
        }

        private void showSection(int position)
        {
            FindViewById<TextView>(Resource.Id.sectionTitle).Text = AppConfig.Sections[position].Title;
            FindViewById<TextView>(Resource.Id.sectionTagline).Text = AppConfig.Sections[position].Intro;
        }

        private void loadSection(int position)
        {
            var section = AppConfig.Sections[position];

            // a section with a ScreenLoader (e.g. ItineraryScreenLoader) opens through it
            if (!string.IsNullOrEmpty(section.ScreenLoader))
            {
                // With throwOnError set to true, a name that does not resolve throws here. Because
                // the name is not assembly-qualified, Type.GetType searches only this assembly and
                // mscorlib. The loader type needs a constructor that accepts this activity.
                var loaderType = Type.GetType(typeof(Home).Namespace + "." + section.ScreenLoader, true);
                ((IScreenLoader)Activator.CreateInstance(loaderType, this)).LoadScreen();
                return;
            }

            var intent = new Intent(this, typeof(ProductListTabs));
            // ProductListTabs reads the index back from "sectionid" to pick its section.
            intent.PutExtra("sectionid", position);
            StartActivity(intent);
        }
    }
}
