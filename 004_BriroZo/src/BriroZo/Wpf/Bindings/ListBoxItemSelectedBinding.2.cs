using System.Windows;
using System.Windows.Controls;

namespace BriroZo.Wpf.Bindings;

/// <summary>
/// Provides a prepare configured binding for the <see cref="ListBoxItem.IsSelected">IsSelected</see> property on an ancestor <see cref="ListBoxItem"/>.
/// <br/>This binding sets <see cref="RelativeBinding.FallbackValue">FallbackValue</see> and <see cref="RelativeBinding.TargetNullValue">TargetNullValue</see> to <see langword="false"/>
/// <br/>To use binding for a single <see cref="ListBoxItem">ListBoxItem</see>:
/// <code>
/// &lt;ListBox x:Name="ListBoxControl"&gt;
///     &lt;ListBox.Resources&gt;
///         &lt;Style TargetType="{x:Type ListBoxItem}"&gt;
///             &lt;Style.Triggers&gt;
///                 &lt;DataTrigger Binding="{mb:ListBoxItemSelectedBinding}" Value="True"&gt;
///                     &lt;Setter Property="Background" Value="Blue"/&gt;
///                     &lt;Setter Property="FontWeight" Value="Bold"/&gt;
///                 &lt;/DataTrigger&gt;
///             &lt;/Style.Triggers&gt;
///         &lt;/Style&gt;
///     &lt;/ListBox.Resources&gt;
/// &lt;/ListBox&gt;
/// </code>
/// </summary>
public class ListBoxItemSelectedBinding : RelativeBinding
{
    public ListBoxItemSelectedBinding() : base(typeof(ListBoxItem))
    {
        Path = new PropertyPath(ListBoxItem.IsSelectedProperty);

        // Outside a ListBoxItem the ancestor lookup fails. False keeps DataTriggers comparing
        // against a bool instead of an unset value.
        FallbackValue = false;
        // A null source value also maps to false.
        TargetNullValue = false;
    }
}
