/*
 * Tracks one rubber-band drag on a panel. The constructor captures the mouse to the panel. Each
 * call to UpdateSelectionBounds turns the start point and the current point into a normalized
 * rectangle. On the first call it creates the lasso, runs the optional init callback and adds the
 * lasso to the panel. DismissSelection removes the lasso if one was created and releases the
 * capture. Callers are expected to construct the manager, update it any number of times, then
 * dismiss it once.
 */
using System.Windows;
using System.Windows.Controls;
using BriroZo.Win32;
using Math = System.Math;

namespace BriroZo.Wpf.Controls
{
    public class SelectionLassoManager
    {
        public readonly Panel ParentPanel;
        public readonly Point MouseStartPosition;
        public readonly Action<SelectionLasso>? InitSelectionLassoAction;
        /// <summary>
        /// The manager sets only the lasso's Width and Height. Placing it at the rectangle's
        /// top-left on the panel is left entirely to this callback.
        /// </summary>
        public readonly Action<SelectionLasso, Point> UpdateSelectionLassoOriginAction;

        public SelectionLassoManager(Panel parentPanel, Point mouseStartPosition, Action<SelectionLasso, Point> updateSelectionLassoOriginAction, Action<SelectionLasso>? initSelectionLassoAction = null)
        {
            ParentPanel = parentPanel;
            MouseStartPosition = mouseStartPosition;
            InitSelectionLassoAction = initSelectionLassoAction;
            UpdateSelectionLassoOriginAction = updateSelectionLassoOriginAction;
            ParentPanel.CaptureMouse();
        }

        public SelectionLasso? SelectionLasso { get; private set; } = null;
        /// <summary>
        /// True once UpdateSelectionBounds has run at least once. A press and release with no move
        /// leaves it false.
        /// </summary>
        public bool DidMove => SelectionLasso != null;

        /// <summary>
        /// Normalizes so the size is never negative whatever the drag direction. For example, a
        /// start of (10,20) and a current point of (4,30) give x 4, y 20, width 6, height 10.
        /// </summary>
        public Rect UpdateSelectionBounds(Point currentMousePosition)
        {
            var newSelectionBounds = new Rect(
                Math.Min(MouseStartPosition.X, currentMousePosition.X),
                Math.Min(MouseStartPosition.Y, currentMousePosition.Y),
                Math.Abs(MouseStartPosition.X - currentMousePosition.X),
                Math.Abs(MouseStartPosition.Y - currentMousePosition.Y));

            if (SelectionLasso == null)
            {
                this.SelectionLasso = new();
                InitSelectionLassoAction?.Invoke(this.SelectionLasso);
                ParentPanel.Children.Add(this.SelectionLasso);
            }
            UpdateSelectionLassoOriginAction.Invoke(this.SelectionLasso, newSelectionBounds.TopLeft);
            this.SelectionLasso.Width = newSelectionBounds.Width;
            this.SelectionLasso.Height = newSelectionBounds.Height;
            return newSelectionBounds;
        }

        /// <summary>
        /// Returns whether a lasso was shown, so the caller can tell a drag from a plain click.
        /// </summary>
        public bool DismissSelection()
        {
            if (DidMove) ParentPanel.Children.Remove(SelectionLasso!);
            ParentPanel.ReleaseMouseCapture();
            return DidMove;
        }
    }
}
