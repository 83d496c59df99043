/*
 * Builds a string key describing how the connected screens are arranged and keeps it current. The
 * static constructor computes the key and subscribes to SystemEvents.DisplaySettingsChanged. Each
 * change recomputes the key and raises DisplayArrangementChanged with it, and the subscription is
 * removed on application exit. The key comes from a recursive walk outward from the primary
 * screen. It records each screen's pixel size and the screens whose edges touch it, not absolute
 * positions.
 */
using BriroZo.Wpf.Commands;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using BriroZo.Windows;
using System.Windows.Forms;
using MessageBox = System.Windows.MessageBox;
using Microsoft.Win32;
using System.Runtime.Versioning;
using BriroZo.Wpf.Dialogs;
using System.Windows;
using PixelFormat = System.Drawing.Imaging.PixelFormat;
using Window = System.Windows.Window;
using Application = System.Windows.Application;

namespace BriroZo.Wpf.Displays;

public static class DisplayManager
{
    /// <summary>
    /// Application.Current must exist when the class is first used, since its Exit event is
    /// attached here.
    /// </summary>
    static DisplayManager()
    {
        CurrentDisplayArrangementKey = GetCurrentDisplayArrangementKey();
        SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;
        Application.Current.Exit += Application_Exit;
    }

    public delegate void DisplayArrangementChangedEventHandler(string arrangementKey);

    public static event DisplayArrangementChangedEventHandler DisplayArrangementChanged;

    public static string CurrentDisplayArrangementKey { get; private set; }


    private static void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
    {
        CurrentDisplayArrangementKey = GetCurrentDisplayArrangementKey();
        // The property is updated before the event is raised, so handlers reading it see the key
        // they receive.
        DisplayArrangementChanged?.Invoke(CurrentDisplayArrangementKey);
    }

    private static void Application_Exit(object sender, ExitEventArgs e)
    {
        SystemEvents.DisplaySettingsChanged -= SystemEvents_DisplaySettingsChanged;
    }

    private static string GetCurrentDisplayArrangementKey()
    {
        var primaryScreen = Screen.PrimaryScreen;
        // Screens not yet placed in the key, excluding the primary because it is the root of the
        // walk. A single 1920x1080 monitor gives an empty list and the key [1920,1080].
        var unassociatedScreens = Screen.AllScreens.Except(new[] { primaryScreen }).ToList();

        return GetArrangementKeyForScreen(primaryScreen, unassociatedScreens);
    }

    /// <summary>
    /// This function will recursively find the neighbors of the current screen, completely moving inside-out
    /// </summary>
    /// <param name="currentScreen">The screen that's at the center of this recursive call</param>
    /// <param name="unassociatedScreens">A list of all the screens that haven't yet been assigned to an arrangement key</param>
    private static string GetArrangementKeyForScreen(
        Screen currentScreen,
        List<Screen> unassociatedScreens)
    {
        // A screen counts as a neighbor only when an edge lines up exactly, such as its right edge
        // equalling this screen's left edge. Screens separated by a gap or overlapping are never
        // matched and stay out of the key.
        var leftNeighbors = unassociatedScreens
            .Where(s => s.Bounds.Right == currentScreen.Bounds.Left)
            .ToList();

        // Neighbors are removed from the shared list before any recursion, so a screen touching
        // several others is claimed by the first to find it and appears once.
        unassociatedScreens.RemoveMany(leftNeighbors);

        var topNeighbors = unassociatedScreens
            .Where(s => s.Bounds.Bottom == currentScreen.Bounds.Top)
            .ToList();

        unassociatedScreens.RemoveMany(topNeighbors);

        var rightNeighbors = unassociatedScreens
            .Where(s => s.Bounds.Left == currentScreen.Bounds.Right)
            .ToList();

        unassociatedScreens.RemoveMany(rightNeighbors);

        var bottomNeighbors = unassociatedScreens
            .Where(s => s.Bounds.Top == currentScreen.Bounds.Bottom)
            .ToList();

        unassociatedScreens.RemoveMany(bottomNeighbors);


        // Recursive calls share and further shrink the same list. Earlier directions and earlier
        // neighbors therefore claim screens first, and the left, top, right, bottom order shapes
        // the key.
        var leftNeighborsArrangementKeys = leftNeighbors.Count > 0
            ? ",L(" + string.Join(",", leftNeighbors.Select(s => GetArrangementKeyForScreen(s, unassociatedScreens))) + ")"
            : null;

        var topNeighborsArrangementKeys = topNeighbors.Count > 0
            ? ",TProgressReport(" + string.Join(",", topNeighbors.Select(s => GetArrangementKeyForScreen(s, unassociatedScreens))) + ")"
            : null;

        var rightNeighborsArrangementKeys = rightNeighbors.Count > 0
            ? ",R(" + string.Join(",", rightNeighbors.Select(s => GetArrangementKeyForScreen(s, unassociatedScreens))) + ")"
            : null;

        var bottomNeighborsArrangementKeys = bottomNeighbors.Count > 0
            ? ",B(" + string.Join(",", bottomNeighbors.Select(s => GetArrangementKeyForScreen(s, unassociatedScreens))) + ")"
            : null;
        // A 1920x1080 primary with a 1280x1024 screen starting at its right edge gives
        // [1920,1080,R([1280,1024])]. Directions without neighbors are null and interpolate as
        // nothing.
        var prefix = $"[{currentScreen.Bounds.Width},{currentScreen.Bounds.Height}{leftNeighborsArrangementKeys}{topNeighborsArrangementKeys}{rightNeighborsArrangementKeys}{bottomNeighborsArrangementKeys}]";
        return prefix;
    }

    public static void EnsureWindowPlacementIsValid(Window window)
    {
    }
}
