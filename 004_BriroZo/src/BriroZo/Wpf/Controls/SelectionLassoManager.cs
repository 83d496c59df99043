/*
 * Tracks one rubber-band selection drag on a panel. Construction captures the mouse, each
 * UpdateSelectionBounds call turns the start and current points into a rectangle and sizes a lasso
 * to it, and DismissSelection removes the lasso and releases capture. The lasso is created only on
 * the first update, so a press without any update never adds one.
 */
using System.Windows;
using System.Windows.Controls;
using BriroZo.Core;

namespace BriroZo.Wpf.Controls;

public class SelectionLassoManager
{
    public SelectionLassoManager(
        Panel parentPanel,
        Point mouseStartPosition,
        Action<SelectionLasso, Point> updateSelectionLassoOriginAction,
        Action<SelectionLasso>? initSelectionLassoAction = null)
    {
        ParentPanel = parentPanel;
        MouseStartPosition = mouseStartPosition;        
        InitSelectionLassoAction = initSelectionLassoAction;
        UpdateSelectionLassoOriginAction = updateSelectionLassoOriginAction;
        parentPanel.CaptureMouse();
    }
    
    public SelectionLasso? SelectionLasso { get; private set; }
    public bool DidMove => SelectionLasso is not null;
    public readonly Panel ParentPanel;
    public readonly Point MouseStartPosition;
    public readonly Action<SelectionLasso>? InitSelectionLassoAction;
    public readonly Action<SelectionLasso, Point> UpdateSelectionLassoOriginAction;
    
    public Rect UpdateSelectionBounds(Point currentMousePosition)
    {
        // Normalises the two corners so width and height stay non-negative: start (10, 20) and
        // current (4, 30) give a rectangle at (4, 20) sized 6 by 10.
        var selectionBounds = new Rect(
            Math.Min(MouseStartPosition.X, currentMousePosition.X),
            Math.Min(MouseStartPosition.Y, currentMousePosition.Y),
            Math.Abs(MouseStartPosition.X - currentMousePosition.X),
            Math.Abs(MouseStartPosition.Y - currentMousePosition.Y));

        if (SelectionLasso is null)
        {
            SelectionLasso = new SelectionLasso();
            InitSelectionLassoAction?.Invoke(SelectionLasso);
            ParentPanel.Children.Add(SelectionLasso);
        }

        // The caller's action places the lasso at the top-left corner; this class sets only its
        // size.
        UpdateSelectionLassoOriginAction(SelectionLasso, selectionBounds.TopLeft);

        SelectionLasso.Width = selectionBounds.Width;
        SelectionLasso.Height = selectionBounds.Height;
        
        return selectionBounds;
    }

    /// <summary>
    /// Returns whether a lasso was ever shown, so the result is false for a press that had no
    /// updates.
    /// </summary>
    public bool DismissSelection()
    {
        if (DidMove)
            ParentPanel.Children.Remove(SelectionLasso);

        ParentPanel.ReleaseMouseCapture();
        return DidMove;
    }
}
