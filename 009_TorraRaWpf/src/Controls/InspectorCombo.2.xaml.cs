/*
 * Fills the inner combo box with a no-selection text entry followed by the current company's
 * inspectors, and maps between the combo's selected item and the two-way bindable Inspector
 * property. The two Convert methods are inverses: a null Inspector is shown as the placeholder
 * text, and choosing that text sets Inspector back to null.
 */
#region Using Directives

using BriroZo.Wpf.Placeholders;
using TorraRa.Model;

#endregion Using Directives

namespace TorraRa.Wpf.Controls;

/// <summary>
///   Interaction logic for InspectorCombo.xaml
/// </summary>
/// <inheritdoc cref="UserControl" />
/// <inheritdoc cref="IComponentConnector" />
public partial class InspectorCombo : UserControl {
    #region Private Methods

    /// <inheritdoc />
    protected override void OnInitialized(EventArgs e) {
        // InitializeComponent has to run first, since PART_ComboBox is only created by it.
        InitializeComponent();

        // A CompositeCollection lets one fixed text entry sit ahead of the inspector list; the
        // CollectionContainer wraps that list rather than copying it.
        var itemsSource = new CompositeCollection();
        var inspectorsSource = new CollectionContainer {Collection = CompanyInfo.Current.Inspectors};

        itemsSource.Add(NoSelectionText);
        itemsSource.Add(inspectorsSource);

        PART_ComboBox.ItemsSource = itemsSource;
        
        base.OnInitialized(e);
    }
    #endregion Private Methods

    #region Public Properties

#region InspectorProperty Property
    /// <summary>
    ///   Registers a dependency property as backing store for the <see cref="Inspector"/>
    ///   property.
    /// </summary>
    public static readonly DependencyProperty InspectorProperty =
        DependencyProperty.Register(nameof(Inspector),
            typeof(Inspector),
            typeof(InspectorCombo),
            new FrameworkPropertyMetadata(defaultValue: null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
#endregion

    public Inspector? Inspector {
        get => (Inspector)GetValue(InspectorProperty);
        set => SetValue(InspectorProperty, value);
    }
    #endregion Public Properties


    /// <summary>
    /// The backing placeholder is static, so setting this on one control changes it for every
    /// InspectorCombo.
    /// </summary>
    public string NoSelectionText
    {
        get => NoSelectionPlaceholder.DisplayText;
        set => NoSelectionPlaceholder.DisplayText = value;
    }

    #region Public Methods

    /// <summary>
    /// For example, null or any non-Inspector value becomes the placeholder text "No Inspector".
    /// </summary>
    public object ConvertSelection(object value) {
        return value is Inspector inspector ? (object)inspector : // never null
            NoSelectionText;
    }

    /// <summary>
    /// Choosing the placeholder text returns null, which clears Inspector.
    /// </summary>
    public object? ConvertSelectionBack(object value) {
        return value is Inspector inspector ? inspector : // never null
            null;
    }
    #endregion Public Methods
    private static readonly NoSelectionPlaceholder NoSelectionPlaceholder = new("No Inspector");
}
