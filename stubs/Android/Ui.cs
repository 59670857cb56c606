// Stands in for the Forms platform's view side on an Android phone: it follows what the front
// activity's Forms application shows (MainPage, navigation, modal and popup stacks, the current
// tab), sends pages Appearing/Disappearing, gives every element with an exported renderer its
// renderer, keeps the input focus, and holds the alerts and action sheets the app opens until the
// user answers them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace SmartSchoolBus.Device
{
    internal sealed class Ui
    {
        readonly ConditionalWeakTable<Element, IVisualElementRenderer> renderers = new ConditionalWeakTable<Element, IVisualElementRenderer>();
        readonly ConditionalWeakTable<object, object> hooked = new ConditionalWeakTable<object, object>();
        readonly List<Dialog> dialogs = new List<Dialog>();
        Application shownApplication;
        List<Page> shown = new List<Page>();
        bool syncing;
        bool dirty;

        public Ui()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, arguments) =>
            {
                var buttons = new[] { arguments.Accept, arguments.Cancel }.Where(b => b != null).ToList();
                dialogs.Add(new Dialog(arguments.Title, arguments.Message, buttons, answer => arguments.SetResult(answer != null && answer == arguments.Accept)));
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, arguments) =>
            {
                var buttons = new[] { arguments.Destruction }.Concat(arguments.Buttons ?? new string[0]).Concat(new[] { arguments.Cancel }).Where(b => b != null).ToList();
                dialogs.Add(new Dialog(arguments.Title, null, buttons, answer => arguments.SetResult(answer ?? arguments.Cancel)));
            });
        }

        public static Ui Current { get; set; }

        /// <summary>
        /// The alert or action sheet in front, if one is open.
        /// </summary>
        public Dialog OpenDialog => dialogs.FirstOrDefault();

        public Application Application => (Activities.Front as FormsAppCompatActivity)?.Application;

        /// <summary>
        /// The pages shown, outermost first, then the popups.
        /// </summary>
        public IReadOnlyList<Page> Shown => shown;

        public VisualElement Focused { get; private set; }

        public IVisualElementRenderer RendererOf(Element element)
        {
            return renderers.TryGetValue(element, out var renderer) ? renderer : null;
        }

        public void Answer(string button)
        {
            var dialog = dialogs[0];
            dialogs.RemoveAt(0);
            dialog.Answer(button);
        }

        /// <summary>
        /// Brings the device's view of the app in line with what the app shows now.
        /// </summary>
        public void Sync()
        {
            if (syncing)
            {
                dirty = true;
                return;
            }
            syncing = true;
            try
            {
                do
                {
                    dirty = false;
                    var application = Application;
                    if (application != shownApplication)
                    {
                        shownApplication = application;
                        shown = new List<Page>();
                        Hook(application);
                    }
                    var now = application == null ? new List<Page>() : ShownPages(application);
                    var before = shown;
                    shown = now;
                    foreach (var page in before.Where(p => !now.Contains(p)).Reverse().ToList())
                    {
                        LeavePage(page);
                        page.SendDisappearing();
                    }
                    foreach (var page in now)
                    {
                        Hook(page);
                        page.IsPlatformEnabled = true;
                        // Unlike the Android platform, which gives NavigationPage and TabbedPage
                        // their own renderers, this stub makes none for them. It only walks their
                        // current page, which appears later in the shown list.
                        if (!(page is NavigationPage) && !(page is TabbedPage))
                        {
                            CreateRenderers(page);
                        }
                    }
                    foreach (var page in now.Where(p => !before.Contains(p)).ToList())
                    {
                        page.SendAppearing();
                    }
                }
                while (dirty);
            }
            finally
            {
                syncing = false;
            }
        }

        /// <summary>
        /// Moves the input focus, raising Focused and Unfocused as the platform does.
        /// </summary>
        public void SetFocus(VisualElement element, bool focus, Android.Views.View nativeView)
        {
            if (focus)
            {
                if (Focused == element)
                {
                    return;
                }
                var previous = Focused;
                Focused = element;
                Activities.FocusedView = nativeView;
                previous?.SetValue(VisualElement.IsFocusedPropertyKey, false);
                element.SetValue(VisualElement.IsFocusedPropertyKey, true);
            }
            else if (Focused == element)
            {
                Focused = null;
                Activities.FocusedView = null;
                element.SetValue(VisualElement.IsFocusedPropertyKey, false);
            }
        }

        /// <summary>
        /// A page that goes away takes the focus and the keyboard with it.
        /// </summary>
        void LeavePage(Page page)
        {
            if (Focused == null || !IsWithin(Focused, page))
            {
                return;
            }
            SetFocus(Focused, false, null);
            var device = DeviceState.Current;
            if (device.KeyboardShown)
            {
                device.KeyboardShown = false;
                device.Event("keyboard hidden");
            }
        }

        static bool IsWithin(Element element, Page page)
        {
            for (var current = element; current != null; current = current.Parent)
            {
                if (current == page)
                {
                    return true;
                }
            }
            return false;
        }

        static List<Page> ShownPages(Application application)
        {
            var pages = new List<Page>();
            var root = application.MainPage;
            if (root != null)
            {
                var modals = root.Navigation.ModalStack;
                Descend(modals.Count > 0 ? modals[modals.Count - 1] : root, pages);
            }
            pages.AddRange(PopupNavigation.PopupStack);
            return pages;
        }

        static void Descend(Page page, List<Page> pages)
        {
            while (page != null)
            {
                pages.Add(page);
                page = page is NavigationPage navigation ? navigation.CurrentPage : page is TabbedPage tabs ? tabs.CurrentPage : null;
            }
        }

        void Hook(object owner)
        {
            if (owner == null || hooked.TryGetValue(owner, out _))
            {
                return;
            }
            hooked.Add(owner, owner);
            switch (owner)
            {
                case Application application:
                    application.PropertyChanged += (sender, e) =>
                    {
                        if (e.PropertyName == nameof(Application.MainPage))
                        {
                            Sync();
                        }
                    };
                    application.ModalPushed += (sender, e) => Sync();
                    application.ModalPopped += (sender, e) => Sync();
                    break;
                case NavigationPage navigation:
                    navigation.Pushed += (sender, e) => Sync();
                    navigation.Popped += (sender, e) => Sync();
                    navigation.PoppedToRoot += (sender, e) => Sync();
                    break;
                case TabbedPage tabs:
                    tabs.CurrentPageChanged += (sender, e) => Sync();
                    break;
            }
        }

        /// <summary>
        /// Every element drawn by an exported renderer gets one; inputs without one get the focus
        /// handling of Android's own views.
        /// </summary>
        void CreateRenderers(Element root)
        {
            foreach (var element in Walk(root))
            {
                if (!(element is VisualElement visual) || renderers.TryGetValue(element, out _) || hooked.TryGetValue(element, out _))
                {
                    continue;
                }
                var type = Registrar.Registered.GetHandlerType(element.GetType());
                if (type != null && typeof(IVisualElementRenderer).IsAssignableFrom(type))
                {
                    // Unlike the Android platform, the stub only creates the renderer and calls
                    // SetElement on it. Nothing here adds its view to an Android layout.
                    var renderer = (IVisualElementRenderer)Activator.CreateInstance(type);
                    renderers.Add(element, renderer);
                    renderer.SetElement(visual);
                }
                else if (visual is InputView || visual is DatePicker || visual is Picker)
                {
                    hooked.Add(element, element);
                    visual.FocusChangeRequested += (sender, e) =>
                    {
                        SetFocus(visual, e.Focus, null);
                        e.Result = true;
                    };
                }
            }
        }

        static IEnumerable<Element> Walk(Element element)
        {
            yield return element;
            // The walk stops at a ListView. Its rows get no renderers or focus handling here,
            // unlike the Android platform, which renders each visible row through the list's
            // adapter.
            if (element is ListView)
            {
                yield break;
            }
            foreach (var child in element.LogicalChildren.ToList())
            {
                foreach (var descendant in Walk(child))
                {
                    yield return descendant;
                }
            }
        }

        public sealed class Dialog
        {
            public Dialog(string title, string message, List<string> buttons, Action<string> answer)
            {
                Title = title;
                Message = message;
                Buttons = buttons;
                Answer = answer;
            }

            public string Title { get; }

            public string Message { get; }

            public List<string> Buttons { get; }

            public Action<string> Answer { get; }
        }
    }
}
