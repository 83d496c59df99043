/*
 * Abstract focusable TextBlock with a hand cursor; subclasses supply Activate.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace TorraRa.Wpf.Controls;
public abstract class InlineControl : TextBlock
{
    public abstract void Activate();

    protected InlineControl()
    {
        Focusable = true;
        Cursor = Cursors.Hand;
    }    
}
