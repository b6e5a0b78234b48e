/*
 * Gallery that moves one item per fling by turning the swipe into a single D-pad key press instead
 * of the default fling scroll.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace BelleRio.Mobile.Android
{
    public class SingleImageSwipeGallery : Gallery
    {
        public SingleImageSwipeGallery(Context context) : base(context) { }
        public SingleImageSwipeGallery(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public SingleImageSwipeGallery(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

        public override bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            // A leftward swipe, where the start x is greater than the end x, sends DpadRight to
            // show the next item; equal x sends nothing.
            if (e1.GetX() > e2.GetX())
            {
                OnKeyDown(Keycode.DpadRight, new KeyEvent(KeyEventActions.Down, Keycode.DpadRight));
            }
            else if (e1.GetX() < e2.GetX())
            {
                OnKeyDown(Keycode.DpadLeft, new KeyEvent(KeyEventActions.Down, Keycode.DpadLeft));
            }
            return false;
        }
    }
}
