// The host: does what a phone's platform project and renderers do for the app, and no more.
// It starts the app as LoadApplication does, runs it on one UI thread, shows the screen as text
// and turns typed commands into the taps and keys a touch screen would send.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DairyDevelopmentApp.Host
{
    /// <summary>
    /// Runs the app's UI on one dedicated thread fed by a queue, and every outside touch of app
    /// objects goes through Invoke or Post. Settle is what makes a command's effects visible before
    /// Screen reads them, and Dispose ends the thread's loop.
    /// </summary>
    public sealed class PhoneHost : IDisposable
    {
        /// <summary>
        /// Work for the UI thread, run in order by Loop; after Dispose completes adding, the loop
        /// drains what is left and ends.
        /// </summary>
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread uiThread;
        readonly List<object> dialogs = new List<object>();
        readonly List<string> errors = new List<string>();
        /// <summary>
        /// The page chain as of the last ShowPages, compared by reference with the current one to
        /// decide who gets Appearing or Disappearing.
        /// </summary>
        List<Page> shown = new List<Page>();
        /// <summary>
        /// The entry Type last focused; Leave unfocuses it before another entry takes focus, and
        /// clears it.
        /// </summary>
        VisualElement focused;
        /// <summary>
        /// pending counts actions posted but not yet finished, and timers counts running timers and
        /// tickers. Both change from several threads, hence Interlocked and Volatile, and Settle
        /// waits for both to reach zero.
        /// </summary>
        int pending, timers;

        public App App { get; private set; }
        public bool OnUiThread => Thread.CurrentThread == uiThread;

        public PhoneHost()
        {
            // A background thread, so the process can exit without it.
            uiThread = new Thread(Loop) { IsBackground = true, Name = "UI" };
            uiThread.Start();
            // All setup runs on the UI thread, so App and every element it creates belong to that
            // thread. Platform services, device info, ticker and dependencies are set before new
            // App(), so the app's constructor already finds them.
            Invoke(() =>
            {
                FreshStart();
                Device.PlatformServices = new PlatformServices(this);
                Device.Info = new HostDeviceInfo();
                Ticker.SetDefault(new HostTicker(this));
                DependencyService.Register<ISystemResourcesProvider, SystemResources>();
                DependencyService.Register<IAppVersionAndBuild, AppVersionAndBuild>();
                // Alerts and action sheets that pages send are kept, not shown. Their tasks stay
                // unfinished until Answer sets a result, and Screen lists them meanwhile.
                MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) => dialogs.Add(alert));
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, sheet) => dialogs.Add(sheet));
                App = new App();
                // Covers pages added after startup, for example by navigation, which EnablePages
                // did not see.
                App.DescendantAdded += (s, e) => { if (e.Element is Page page) page.IsPlatformEnabled = true; };
                // Replacing MainPage enables the new page tree at once.
                App.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(App.MainPage)) EnablePages(App.MainPage); };
                EnablePages(App.MainPage);
                return 0;
            });
            // Waits for work the app queued while starting, such as awaited calls and timers, so
            // the first Screen shows a settled app.
            Settle();
        }

        /// <summary>
        /// Snapshot of static fields taken at the first FreshStart of the process and reused by
        /// every later host.
        /// </summary>
        static Dictionary<FieldInfo, object> firstStart;

        /// <summary>
        /// A phone starts the app in a new process: the static state of the app and of its packages'
        /// stand-ins is set back to what it was at the first start, also when one test process starts the app again.
        /// </summary>
        static void FreshStart()
        {
            // Only static classes (abstract and sealed) of the two assemblies are read, and const
            // and readonly fields are left out because they cannot be set; fields of other classes
            // are not covered.
            firstStart ??= new[] { typeof(App).Assembly, typeof(PopupNavigation).Assembly }
                .SelectMany(a => a.GetTypes()).Where(t => t.IsAbstract && t.IsSealed)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));
            // Value types, strings and nulls are put back as stored, since the stored object may
            // have changed since then. Any other value gets a fresh object of its runtime type
            // from its parameterless constructor, and a type without one makes
            // Activator.CreateInstance throw.
            foreach (var (field, value) in firstStart)
                field.SetValue(null, value == null || value is string || value.GetType().IsValueType ? value : Activator.CreateInstance(value.GetType()));
        }

        #region UI thread
        public void Post(Action action)
        {
            // After Dispose the action is dropped without running, since Add would throw once
            // adding is complete.
            if (queue.IsAddingCompleted)
                return;
            // Counted before it is queued, so Settle never sees zero while the action waits.
            Interlocked.Increment(ref pending);
            queue.Add(action);
        }

        /// <summary>
        /// Runs func on the UI thread and blocks the caller until it finishes. Called from the UI
        /// thread itself, it would wait forever, because its action queues behind the one running.
        /// </summary>
        public T Invoke<T>(Func<T> func)
        {
            T result = default;
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    // The exception is caught here, so Loop never records it in errors; it goes
                    // back to the caller instead.
                    try { result = func(); }
                    catch (Exception ex) { error = ex; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            // Rethrown on the calling thread with its original stack trace, so Run can catch the
            // ArgumentException from Find.
            if (error != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
            return result;
        }

        internal void TimerStarted() => Interlocked.Increment(ref timers);
        internal void TimerStopped() => Interlocked.Decrement(ref timers);

        void Loop()
        {
            // Awaits in app code that start on this thread resume through this context, so their
            // continuations are queued here rather than on the thread pool.
            SynchronizationContext.SetSynchronizationContext(new UiContext(this));
            foreach (var action in queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                    // Appearing and Disappearing are sent only when the queue is empty, so a burst
                    // of navigation reports just the pages it ends on.
                    if (queue.Count == 0 && App != null)
                        ShowPages();
                }
                catch (Exception ex)
                {
                    // An exception the app leaves unhandled: on a phone the app would close.
                    errors.Add(ex.GetBaseException().Message);
                }
                // Decremented only after the action and ShowPages, also when they throw, so
                // pending stays above zero while work is going on.
                Interlocked.Decrement(ref pending);
            }
        }

        /// <summary>Waits until no work is queued and no timer or animation runs.</summary>
        public void Settle()
        {
            var watch = Stopwatch.StartNew();
            int quiet = 0;
            // Three quiet polls in a row (about 30 ms) are needed, since work that resumes from
            // another thread, such as an awaited task, leaves short gaps with nothing counted.
            // After 60 s it returns anyway without error: if a StartTimer callback keeps returning
            // true, timers never reaches zero and every Settle lasts the full minute.
            while (quiet < 3 && watch.Elapsed < TimeSpan.FromSeconds(60))
            {
                Thread.Sleep(10);
                quiet = Volatile.Read(ref pending) == 0 && Volatile.Read(ref timers) == 0 ? quiet + 1 : 0;
            }
        }

        class UiContext : SynchronizationContext
        {
            readonly PhoneHost host;
            public UiContext(PhoneHost host) => this.host = host;
            public override void Post(SendOrPostCallback d, object state) => host.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state)
            {
                // On the UI thread the callback runs inline, since Invoke from there would never
                // return.
                if (host.OnUiThread) d(state);
                else host.Invoke(() => { d(state); return 0; });
            }
        }
        #endregion

        #region Pages on display
        /// <summary>As renderers do: pages that come on screen get Appearing, pages that leave it Disappearing.</summary>
        void ShowPages()
        {
            var now = Chain(App.MainPage).ToList();
            // Pages that left are told innermost first (the reverse of the old chain), then new
            // pages outermost first.
            foreach (var page in Enumerable.Reverse(shown).Where(p => !now.Contains(p)))
                page.SendDisappearing();
            foreach (var page in now.Where(p => !shown.Contains(p)))
                page.SendAppearing();
            shown = now;
        }

        /// <summary>As renderers do for a new main page: its pages can show alerts from now on.</summary>
        static void EnablePages(Page mainPage)
        {
            foreach (var page in Descendants(mainPage).OfType<Page>().Append(mainPage))
                page.IsPlatformEnabled = true;
        }

        /// <summary>
        /// Lists the pages on display, outer before inner. For example, a MasterDetailPage whose
        /// Detail is a NavigationPage showing page X gives the MasterDetailPage, its Master, the
        /// NavigationPage and X. TabbedPage and NavigationPage contribute only their current page.
        /// </summary>
        static IEnumerable<Page> Chain(Page page)
        {
            if (page == null)
                yield break;
            yield return page;
            var inner = page is MasterDetailPage md ? new[] { md.Master, md.Detail }
                : page is NavigationPage nav ? new[] { nav.CurrentPage }
                : page is TabbedPage tabs ? new[] { tabs.CurrentPage }
                : new Page[0];
            foreach (var child in inner.SelectMany(Chain))
                yield return child;
        }

        /// <summary>
        /// Walks the logical children depth-first, parent before children. The element itself is
        /// not included, which is why EnablePages appends the main page.
        /// </summary>
        static IEnumerable<Element> Descendants(Element element)
        {
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                yield return child;
                foreach (var grandChild in Descendants(child))
                    yield return grandChild;
            }
        }

        /// <summary>The visible views of the pages on display, in order.</summary>
        IEnumerable<Element> Visible()
        {
            // Only ContentPages have views; container pages contribute none of their own.
            foreach (var page in Chain(App.MainPage).OfType<ContentPage>())
                foreach (var element in VisibleIn(page.Content))
                    yield return element;
        }

        static IEnumerable<Element> VisibleIn(Element element)
        {
            // An invisible element hides its whole subtree.
            if (element == null || (element is VisualElement visual && !visual.IsVisible))
                yield break;
            yield return element;
            // List views and charts are leaves: Describe reports their rows and series from their
            // data, and Press finds rows by their text.
            if (element is ListView || element is SfChart)
                yield break;
            foreach (var child in ((IElementController)element).LogicalChildren)
                foreach (var inner in VisibleIn(child))
                    yield return inner;
        }
        #endregion

        #region Screen
        /// <summary>
        /// Everything is read in one Invoke on the UI thread, so the app cannot change between
        /// lines.
        /// </summary>
        public string Screen() => Invoke(() =>
        {
            var lines = new List<string>();
            foreach (var page in Chain(App.MainPage))
            {
                string line = "[" + page.GetType().Name + (string.IsNullOrEmpty(page.Title) ? "" : " " + page.Title) + "]";
                // A page of type P titled T gives "[P T]". On a TabbedPage, the current tab is
                // marked with *, and an untitled tab shows its type name.
                if (page is TabbedPage tabs)
                    line += " tabs: " + string.Join(" | ", tabs.Children.Select(t => (t == tabs.CurrentPage ? "*" : "") + TabTitle(t)));
                lines.Add(line);
                if (page.ToolbarItems.Count > 0)
                    lines.Add("toolbar: " + string.Join(" | ", page.ToolbarItems.Select(t => t.Text)));
                if (page is ContentPage content)
                    lines.AddRange(VisibleIn(content.Content).SelectMany(Describe));
            }
            // A popup on the popup stack is shown only as busy, not by its content.
            if (PopupNavigation.PopupStack.Count > 0)
                lines.Add("(busy)");
            foreach (var dialog in dialogs)
            {
                if (dialog is AlertArguments alert)
                    lines.Add("alert " + alert.Title + ": " + alert.Message + " [" + string.Join(" | ", new[] { alert.Accept, alert.Cancel }.Where(b => b != null)) + "]");
                else if (dialog is ActionSheetArguments sheet)
                    lines.Add("sheet " + sheet.Title + ": [" + string.Join(" | ", sheet.Buttons.Concat(new[] { sheet.Destruction, sheet.Cancel }).Where(b => b != null)) + "]");
            }
            // Errors appear in the first Screen after they happen and are then forgotten, whereas
            // dialogs stay listed until Answer removes them.
            lines.AddRange(errors.Select(e => "app error: " + e));
            errors.Clear();
            return string.Join(Environment.NewLine, lines);
        });

        /// <summary>
        /// Produces one indented line per recognised element. Layouts and other types give nothing,
        /// though VisibleIn still yields their children. A set StyleId is the name that commands
        /// use.
        /// </summary>
        static IEnumerable<string> Describe(Element element)
        {
            string name = string.IsNullOrEmpty(element.StyleId) ? "" : " " + element.StyleId;
            switch (element)
            {
                case Label label:
                    yield return "  label" + name + ": " + label.Text + (label.GestureRecognizers.Count > 0 ? " (tap)" : "");
                    break;
                case Entry entry:
                    // A password entry shows one • per character, so a 4-character text shows as
                    // ••••.
                    yield return "  entry" + name + ": " + (entry.IsPassword ? new string('•', (entry.Text ?? "").Length) : entry.Text);
                    break;
                case Button button:
                    yield return "  button" + name + ": " + button.Text + (button.IsEnabled ? "" : " (disabled)");
                    break;
                case Picker picker:
                    // The part after = is empty when nothing is picked.
                    yield return "  picker" + name + ": " + string.Join(" | ", picker.Items) + " = " + picker.SelectedItem;
                    break;
                case ListView list:
                    yield return "  list" + name + ": " + string.Join(" | ", ListItems(list));
                    break;
                case SfChart chart:
                    yield return "  chart: " + chart.Title.Text;
                    // One line per series follows, with its points as "x y".
                    foreach (var series in chart.Series)
                        yield return "    " + series.Label + ": " + string.Join(", ", Points(series));
                    break;
            }
        }

        static string TabTitle(Page page) => string.IsNullOrEmpty(page.Title) ? page.GetType().Name : page.Title;

        static IEnumerable<string> ListItems(ListView list)
        {
            // A TextCell row gives its Text, and any other cell gives its binding context's
            // ToString; Press matches rows against these strings.
            var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            for (int i = 0; i < cells.Count; i++)
                yield return cells[i] is TextCell cell ? cell.Text : cells[i].BindingContext?.ToString();
        }

        static IEnumerable<string> Points(ChartSeries series)
        {
            foreach (var item in series.ItemsSource ?? new object[0])
            {
                // X and Y are read by reflection through the series' binding paths.
                object x = item.GetType().GetProperty(series.XBindingPath).GetValue(item);
                object y = item.GetType().GetProperty(series.YBindingPath).GetValue(item);
                // Y uses the invariant culture, so 12.5 prints as 12.5 in any locale; X uses its
                // own ToString.
                yield return x + " " + Convert.ToString(y, CultureInfo.InvariantCulture);
            }
        }
        #endregion

        #region Commands
        /// <summary>Runs one command, waits until the app has settled, and returns the screen.</summary>
        public string Run(string command)
        {
            // For example, "type pin 1234" gives verb "type", rest "pin 1234" and split ["pin",
            // "1234"]. Commands that take a single name use rest, so only there can the name hold
            // spaces.
            string[] words = command.Trim().Split(' ', 2);
            string rest = words.Length > 1 ? words[1] : "";
            string[] split = rest.Split(' ', 2);
            string result;
            try
            {
                // Only ArgumentException becomes the message, which covers Find's "nothing named"
                // and an unknown chart name in Enum.Parse; other exceptions reach the caller.
                result = Invoke(() => Execute(words[0], rest, split));
            }
            catch (ArgumentException ex)
            {
                result = ex.Message;
            }
            // Settle runs on the caller's thread, outside Invoke, so the UI thread is free to do
            // the work the command started.
            Settle();
            // A null result means the command went through without remark.
            return (result == null ? "" : result + Environment.NewLine) + Screen();
        }

        string Execute(string verb, string rest, string[] split)
        {
            // Verbs are matched case-sensitively; quit is handled by the line reader, not here.
            switch (verb)
            {
                case "type": return Type(Find<Entry>(split[0]), split.Length > 1 ? split[1] : "");
                // Raises Completed, as the keyboard's return key would.
                case "done": ((IEntryController)Find<Entry>(rest)).SendCompleted(); return null;
                case "leave": return Leave(Find<VisualElement>(rest));
                case "press": return Press(rest);
                case "pick": return Pick(Find<Picker>(split[0]), split.Length > 1 ? split[1] : "");
                case "tab": return Tab(rest);
                case "answer": return Answer(rest);
                case "open": return Open(split[0], split.Length > 1 ? split[1] : null);
                default: return "unknown command: " + verb + " (type, done, leave, press, pick, tab, answer, open, quit)";
            }
        }

        /// <summary>
        /// Returns the first visible element of type T whose StyleId matches. A missing one throws
        /// ArgumentException, which Run reports as the command's result.
        /// </summary>
        public T Find<T>(string name) where T : Element =>
            Visible().OfType<T>().FirstOrDefault(e => e.StyleId == name) ?? throw new ArgumentException("nothing named " + name + " on the screen");

        string Type(Entry entry, string text)
        {
            // Typing into a different entry first unfocuses the previous one, so its Unfocused
            // handlers run before this entry gains focus.
            if (focused != entry)
            {
                Leave(focused);
                focused = entry;
                // IsFocused is read-only to the app, so it is set through its key, as renderers
                // do.
                entry.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            }
            // Replaces the whole text in one change; it does not append.
            entry.SetValueFromRenderer(Entry.TextProperty, text);
            return null;
        }

        string Leave(VisualElement element)
        {
            if (element == null)
                return null;
            // Setting true before false makes the change to false a real change, so Unfocused
            // fires even for an element that was not focused.
            element.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            element.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            focused = null;
            return null;
        }

        string Press(string text)
        {
            // Visible elements are tried in screen order and the first match wins. Buttons and
            // tappable labels match by StyleId or text, list rows by text only.
            foreach (var element in Visible())
            {
                bool named = element.StyleId == text;
                if (element is Button button && (named || button.Text == text))
                {
                    if (button.IsEnabled)
                        ((IButtonController)button).SendClicked();
                    // A disabled button is not clicked, and the command says so.
                    return button.IsEnabled ? null : text + " is not enabled";
                }
                if (element is Label label && (named || label.Text == text) && label.GestureRecognizers.Count > 0)
                {
                    // Every tap recognizer on the label fires.
                    foreach (var tap in label.GestureRecognizers.OfType<TapGestureRecognizer>())
                        tap.SendTapped(label);
                    return null;
                }
                // Rows match by their ListItems text, so of two rows with the same text the first
                // is always tapped.
                if (element is ListView list && ListItems(list).ToList().IndexOf(text) is int index && index >= 0)
                {
                    list.NotifyRowTapped(index, ((ITemplatedItemsView<Cell>)list).TemplatedItems[index]);
                    return null;
                }
            }
            // Toolbar items match by text only. LastOrDefault prefers the innermost page's item
            // when an outer page carries one with the same text.
            var item = Chain(App.MainPage).SelectMany(p => p.ToolbarItems).LastOrDefault(t => t.Text == text);
            if (item == null)
                return "nothing to press called " + text;
            ((IMenuItemController)item).Activate();
            return null;
        }

        string Pick(Picker picker, string item)
        {
            // The item text must match exactly, including case.
            int index = picker.Items.IndexOf(item);
            if (index < 0)
                return item + " is not in " + picker.StyleId;
            picker.SetValueFromRenderer(Picker.SelectedIndexProperty, index);
            return null;
        }

        string Tab(string title)
        {
            // Tabbed pages are searched outer first, and the first with a tab of that title wins.
            foreach (var tabs in Chain(App.MainPage).OfType<TabbedPage>())
            {
                var page = tabs.Children.FirstOrDefault(t => TabTitle(t) == title);
                if (page != null)
                {
                    // Appearing for the new tab follows when the queue next empties.
                    tabs.CurrentPage = page;
                    return null;
                }
            }
            return "no tab called " + title;
        }

        string Answer(string button)
        {
            // Dialogs are tried newest first, so of two open alerts with the same button, the
            // later one is answered.
            for (int i = dialogs.Count - 1; i >= 0; i--)
            {
                // An alert matches by its Accept or Cancel text and gets true for Accept, false
                // for Cancel. A sheet matches any of its buttons and gets that button's text.
                if (dialogs[i] is AlertArguments alert && (alert.Accept == button || alert.Cancel == button))
                    alert.SetResult(alert.Accept == button);
                else if (dialogs[i] is ActionSheetArguments sheet && sheet.Buttons.Concat(new[] { sheet.Cancel, sheet.Destruction }).Contains(button))
                    sheet.SetResult(button);
                else
                    continue;
                dialogs.RemoveAt(i);
                return null;
            }
            return "no dialog with " + button;
        }
        /// <summary>
        /// Shows a page of the app that no menu opens, where the menu shows its pages, as a developer's
        /// build would; for CommonChartModel, also the chart of the given ChartTypes value.
        /// </summary>
        string Open(string name, string chartType)
        {
            // Pages are looked up by simple type name among the app's Page types, and the first
            // match wins when two namespaces share a name.
            var type = typeof(App).Assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Page).IsAssignableFrom(t));
            if (type == null)
                return "no page called " + name;
            // The page needs a public parameterless constructor.
            var page = (Page)Activator.CreateInstance(type);
            // As detail, the page is wrapped in a NavigationPage so it can push further pages.
            // Otherwise the MainPage change enables it through the PropertyChanged handler set up
            // at start.
            if (App.MainPage is MasterDetailPage menu)
                menu.Detail = new NavigationPage(page);
            else
                App.MainPage = page;
            if (page is Common.CommonChartModel charts && chartType != null)
                charts.Charts(Enum.Parse<Common.@enum.ChartTypes>(chartType));
            return null;
        }
        #endregion

        public void Dispose()
        {
            // Unsubscribing leaves a later host in the same process as the only collector of
            // dialogs.
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            // Loop ends once the queued actions have run, so the UI thread finishes.
            queue.CompleteAdding();
        }
    }
}
