/*
 * Keeps a TabControl's selection on a visible tab. Whenever a generated TabItem changes visibility
 * and the selected tab is missing or not Visible, the first Visible tab is selected, or nothing if
 * none is. Hooks are added on Loaded, both for containers that already exist and, via the item
 * container generator, once containers are generated. The visibility handlers are removed on
 * Unloaded.
 */
using System.Windows;
using System.Windows.Controls;

namespace Shared.Wpf.Behaviors;

public static class TabControlHelper
{
    public static readonly DependencyProperty AutoSelectFirstVisibleProperty =
        DependencyProperty.RegisterAttached(
            "AutoSelectFirstVisible",
            typeof(bool),
            typeof(TabControlHelper),
            new PropertyMetadata(false, OnEnableChanged));

    public static bool GetAutoSelectFirstVisible(DependencyObject obj) =>
        (bool)obj.GetValue(AutoSelectFirstVisibleProperty);

    public static void SetAutoSelectFirstVisible(DependencyObject obj, bool value) =>
        obj.SetValue(AutoSelectFirstVisibleProperty, value);

    private static void OnEnableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not TabControl tabControl)
        {
            return;
        }

        if ((bool)e.NewValue)
        {
            tabControl.Loaded += TabControl_Loaded;
            tabControl.Unloaded += TabControl_Unloaded;
        }
        else
        {
            tabControl.Loaded -= TabControl_Loaded;
            tabControl.Unloaded -= TabControl_Unloaded;
        }
    }

    private static void TabControl_Loaded(object sender, RoutedEventArgs e)
    {
        var tabControl = (TabControl)sender;

        // Hook into ItemContainerGenerator status changes
        HookGenerator(tabControl);

        // If containers already exist, hook them immediately
        HookContainers(tabControl);
    }

    /// <summary>
    /// Detaches the visibility handler from each tab item whose container currently exists.
    /// </summary>
    private static void TabControl_Unloaded(object sender, RoutedEventArgs e)
    {
        var tabControl = (TabControl)sender;
        tabControl.ItemContainerGenerator.StatusChanged -= (s, ev) => HookContainers(tabControl);
        UnhookContainers(tabControl);
    }

    private static void HookGenerator(TabControl tabControl)
    {
        // Containers may not exist yet on Loaded, so this waits for the generator to reach
        // ContainersGenerated and then hooks every tab.
        tabControl.ItemContainerGenerator.StatusChanged += (s, ev) =>
        {
            if (tabControl.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
            {
                HookContainers(tabControl);
            }
        };
    }

    private static void HookContainers(TabControl tabControl)
    {
        foreach (var item in tabControl.Items)
        {
            if (tabControl.ItemContainerGenerator.ContainerFromItem(item) is TabItem tab)
            {
                // Removing before adding keeps each tab at one handler however often
                // HookContainers runs, for example on both Loaded and a generator status change.
                tab.IsVisibleChanged -= Tab_IsVisibleChanged;
                tab.IsVisibleChanged += Tab_IsVisibleChanged;
            }
        }
    }

    private static void UnhookContainers(TabControl tabControl)
    {
        foreach (var item in tabControl.Items)
        {
            if (tabControl.ItemContainerGenerator.ContainerFromItem(item) is TabItem tab)
            {
                tab.IsVisibleChanged -= Tab_IsVisibleChanged;
            }
        }
    }

    private static void Tab_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (sender is not TabItem tabItem)
        {
            return;
        }

        // The handler is static and shared by every TabControl using the property, so the owning
        // TabControl is recovered from the container.
        if (ItemsControl.ItemsControlFromItemContainer(tabItem) is not TabControl tabControl)
        {
            return;
        }

        // If the currently selected item is missing or not visible, select first visible
        if (tabControl.SelectedItem is not TabItem selected || selected.Visibility != Visibility.Visible)
        {
            SelectFirstVisible(tabControl);
        }
    }

    /// <summary>
    /// Walks Items in order and selects the first Visible TabItem container, skipping items with no
    /// generated container or whose container is not a TabItem.
    /// </summary>
    private static void SelectFirstVisible(TabControl tabControl)
    {
        foreach (var item in tabControl.Items)
        {
            if (tabControl.ItemContainerGenerator.ContainerFromItem(item) is TabItem tab &&
                tab.Visibility == Visibility.Visible)
            {
                tabControl.SelectedItem = tab;
                return;
            }
        }

        // No visible tab found
        tabControl.SelectedIndex = -1;
    }
}
