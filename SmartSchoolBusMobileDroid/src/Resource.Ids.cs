// Completes the aapt-generated Resource.designer.cs: the resource ids the app's code reads (its own
// layouts, drawables, colour and view ids under Resources/) and the declarations of the Styleable
// arrays the designer's static constructor fills. The ids are written by hand in aapt's numbering
// (package 0x7F, then the type, then the entry), with the type numbers the designer already uses
// (attr 0x03, xml 0x10): Debian's aapt runs here, but the layouts and styles name android: attributes,
// which it cannot resolve without an android.jar.
namespace SmartSchoolBusMobile.Droid
{
    public partial class Resource
    {
        public partial class Color
        {
            // aapt resource value: 0x7F050000
            public const int colorPrimary = 2131034112;
        }

        public partial class Drawable
        {
            // aapt resource value: 0x7F070000
            public const int current = 2131165184;

            // aapt resource value: 0x7F070001
            public const int ic_launcher = 2131165185;

            // aapt resource value: 0x7F070002
            public const int student = 2131165186;
        }

        public partial class Id
        {
            // aapt resource value: 0x7F080000
            public const int InfoWindowSnipped = 2131230720;

            // aapt resource value: 0x7F080001
            public const int InfoWindowTitle = 2131230721;
        }

        public partial class Layout
        {
            // aapt resource value: 0x7F0B0000
            public const int Tabbar = 2131427328;

            // aapt resource value: 0x7F0B0001
            public const int Toolbar = 2131427329;

            // aapt resource value: 0x7F0B0002
            public const int map_custom_info_window = 2131427330;
        }

        public partial class Styleable
        {
            public static int[] ActionBar;
            public static int[] ActionBarLayout;
            public static int[] ActionMenuItemView;
            public static int[] ActionMenuView;
            public static int[] ActionMode;
            public static int[] ActivityChooserView;
            public static int[] AlertDialog;
            public static int[] AnimatedStateListDrawableCompat;
            public static int[] AnimatedStateListDrawableItem;
            public static int[] AnimatedStateListDrawableTransition;
            public static int[] AppBarLayout;
            public static int[] AppBarLayoutStates;
            public static int[] AppBarLayout_Layout;
            public static int[] AppCompatImageView;
            public static int[] AppCompatSeekBar;
            public static int[] AppCompatTextHelper;
            public static int[] AppCompatTextView;
            public static int[] AppCompatTheme;
            public static int[] BottomAppBar;
            public static int[] BottomNavigationView;
            public static int[] BottomSheetBehavior_Layout;
            public static int[] ButtonBarLayout;
            public static int[] CardView;
            public static int[] Chip;
            public static int[] ChipGroup;
            public static int[] CollapsingToolbarLayout;
            public static int[] CollapsingToolbarLayout_Layout;
            public static int[] ColorStateListItem;
            public static int[] CompoundButton;
            public static int[] CoordinatorLayout;
            public static int[] CoordinatorLayout_Layout;
            public static int[] DesignTheme;
            public static int[] DrawerArrowToggle;
            public static int[] FloatingActionButton;
            public static int[] FloatingActionButton_Behavior_Layout;
            public static int[] FlowLayout;
            public static int[] FontFamily;
            public static int[] FontFamilyFont;
            public static int[] ForegroundLinearLayout;
            public static int[] GradientColor;
            public static int[] GradientColorItem;
            public static int[] LinearLayoutCompat;
            public static int[] LinearLayoutCompat_Layout;
            public static int[] ListPopupWindow;
            public static int[] LoadingImageView;
            public static int[] LottieAnimationView;
            public static int[] MapAttrs;
            public static int[] MaterialButton;
            public static int[] MaterialCardView;
            public static int[] MaterialComponentsTheme;
            public static int[] MediaRouteButton;
            public static int[] MenuGroup;
            public static int[] MenuItem;
            public static int[] MenuView;
            public static int[] NavigationView;
            public static int[] PopupWindow;
            public static int[] PopupWindowBackgroundState;
            public static int[] RecycleListView;
            public static int[] RecyclerView;
            public static int[] ScrimInsetsFrameLayout;
            public static int[] ScrollingViewBehavior_Layout;
            public static int[] SearchView;
            public static int[] SignInButton;
            public static int[] Snackbar;
            public static int[] SnackbarLayout;
            public static int[] Spinner;
            public static int[] StateListDrawable;
            public static int[] StateListDrawableItem;
            public static int[] SwitchCompat;
            public static int[] TabItem;
            public static int[] TabLayout;
            public static int[] TextAppearance;
            public static int[] TextInputLayout;
            public static int[] ThemeEnforcement;
            public static int[] Toolbar;
            public static int[] View;
            public static int[] ViewBackgroundHelper;
            public static int[] ViewStubCompat;
        }
    }
}
