/*
 * Provides a selection holder that is shared down the element tree. The attached SelectionManager
 * property inherits, so an element resolves the manager set on its nearest ancestor. When no
 * ancestor sets one, it gets DefaultSelectionManager. Each manager stores SelectedObject as a
 * dependency property, and the change callback raises SelectedObjectChanged with the old and new
 * values.
 */
namespace BriroZo.Wpf.Selection;

public class SelectionManager : DependencyObject
{
	#region Nested type: SelectedObjectChangedEventHandler

	public delegate void SelectedObjectChangedEventHandler(object sender, DependencyPropertyChangedEventArgs e);

	#endregion

	/// <summary>
	/// Must stay declared before SelectionManagerProperty, because static initializers run in
	/// textual order. The metadata captures this instance as the default when the property
	/// registers, so reassigning the field later does not change that default.
	/// </summary>
	public static SelectionManager DefaultSelectionManager = new SelectionManager();

	public static readonly DependencyProperty SelectionManagerProperty =
		DependencyProperty.RegisterAttached("SelectionManager",
			typeof(SelectionManager),
			typeof(SelectionManager),
			new FrameworkPropertyMetadata(
				DefaultSelectionManager,
				FrameworkPropertyMetadataOptions.Inherits
			)
		);

	public static SelectionManager GetSelectionManager(DependencyObject target) =>
		(SelectionManager)target.GetValue(SelectionManagerProperty);

	public static void SetSelectionManager(DependencyObject target, SelectionManager value) =>
		target.SetValue(SelectionManagerProperty, value);


	public object SelectedObject
	{
		get { return (object)GetValue(SelectedObjectProperty); }
		set { SetValue(SelectedObjectProperty, value); }
	}

	public static readonly DependencyProperty SelectedObjectProperty =
		DependencyProperty.Register("SelectedObject", typeof(object), typeof(SelectionManager),
			new PropertyMetadata(null, SelectedObject_PropertyChanged));

	/// <summary>
	/// SelectedObjectProperty is registered on SelectionManager, so the sender is always a
	/// SelectionManager.
	/// </summary>
	private static void SelectedObject_PropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
	{
		var me = (SelectionManager)sender;
		me.OnSelectedObjectChanged(e);
	}


	public event SelectedObjectChangedEventHandler SelectedObjectChanged;

	void OnSelectedObjectChanged(DependencyPropertyChangedEventArgs e)
	{
		SelectedObjectChanged?.Invoke(this, e);
	}
}


public static class SelectionManagerExtension
{
	public static SelectionManager SelectionManager(this DependencyObject target) =>
		BriroZo.Wpf.Selection.SelectionManager.GetSelectionManager(target);

	public static void SetSelectionManager(this DependencyObject target, SelectionManager selectionManager) =>
		BriroZo.Wpf.Selection.SelectionManager.SetSelectionManager(target, selectionManager);
}
