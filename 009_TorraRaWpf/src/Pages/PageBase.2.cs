/*
 * Base WPF page hosted in a ContextEditorWindow that publishes the current selection and its
 * context to the elements inside it. Three inheritable read-only attached properties carry the
 * selection: the active items, the single active item, and whether the selection spans one item
 * type or several. A fourth carries the page's context. On Loaded it records its owning window and
 * hooks that window's Closing event, and unhooks on Unloaded. A close is vetoed when CanClose
 * returns false; CanClose relies on the overridable IsDirty and SaveChanges, and otherwise
 * PreClose runs. GetEditorForItem picks an editor element for a selection and attaches the move-to
 * command bindings to it.
 */
using TorraRa.Model;
using TorraRa.Wpf.Windows;
using System.Collections.Generic;
using TorraRa.Wpf.TabbedEditors;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using NotSupportedException = BriroZo.Core.Exceptions.NotSupportedException;
using ContextMenu = System.Windows.Controls.ContextMenu;
using BriroZo.Core.Interfaces;


namespace TorraRa.Wpf.Pages;


public abstract class PageBase : DockPanel, ISupportsIsDirtyCheck {
	/// <summary>
	/// Tells how many distinct runtime types the active selection holds: None when nothing is
	/// active.
	/// </summary>
	public enum ActiveItemsSetTypeEnum {
		None,
		SingleType,
		MultipleTypes
	}

	#region Dependency Properties

	#region Attached Read-Only Dependency Properties

	/// <summary>
	/// All three selection properties inherit down the visual tree, so descendants can read or bind
	/// to them. Only SetActiveItems writes them, through the private keys.
	/// </summary>
	private static readonly DependencyPropertyKey ActiveItemsPropertyKey = DependencyProperty.RegisterAttachedReadOnly(nameof(ActiveItems), typeof(IEnumerable<ContextItem>), typeof(PageBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));
	public static readonly  DependencyProperty           ActiveItemsProperty = ActiveItemsPropertyKey.DependencyProperty;

	private static readonly DependencyPropertyKey ActiveItemPropertyKey = DependencyProperty.RegisterAttachedReadOnly(nameof(ActiveItem), typeof(ContextItem), typeof(PageBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));
	public static readonly  DependencyProperty           ActiveItemProperty = ActiveItemPropertyKey.DependencyProperty;

	private static readonly DependencyPropertyKey ActiveItemsSetTypeKey = DependencyProperty.RegisterAttachedReadOnly(nameof(ActiveItemsSetType), typeof(ActiveItemsSetTypeEnum), typeof(PageBase), new FrameworkPropertyMetadata(ActiveItemsSetTypeEnum.None, FrameworkPropertyMetadataOptions.Inherits));
	public static readonly  DependencyProperty           ActiveItemsSetTypeProperty = ActiveItemsSetTypeKey.DependencyProperty;

	/// <summary>
	/// Keeps the three selection properties consistent with each other. A single ContextItem yields
	/// SingleType and a one-element ActiveItems. A non-empty collection gets an ActiveItem only
	/// when it holds exactly one element. Anything else, including null or an empty collection,
	/// clears all three and sets None.
	/// </summary>
	protected void SetActiveItems(object value) {
		switch(value) {
			case ContextItem ci:
				SetValue(ActiveItemPropertyKey, ci);
				SetValue(ActiveItemsPropertyKey, ci.AsEnumerable());
				SetValue(ActiveItemsSetTypeKey, ActiveItemsSetTypeEnum.SingleType);
				break;

			// The Count guard sends an empty collection to the default case, so it is treated like
			// no selection.
			case IEnumerable<ContextItem> contextItems when contextItems.Count() > 0:
				var activeItem = contextItems.Count() == 1 ? contextItems.First() : null;
				SetValue(ActiveItemPropertyKey, activeItem);
				SetValue(ActiveItemsPropertyKey, contextItems);

				// Types are compared by runtime type, so two Category items give SingleType, while
				// a Category and a Narrative give MultipleTypes.
				var itemTypes = contextItems.Select((contextItem) => contextItem.GetType()).Distinct().ToList();
				var itemsSetType = itemTypes.Count == 1
								? ActiveItemsSetTypeEnum.SingleType
								: ActiveItemsSetTypeEnum.MultipleTypes;
				SetValue(ActiveItemsSetTypeKey, itemsSetType);
				break;

			default:
				SetValue(ActiveItemPropertyKey, null);
				SetValue(ActiveItemsPropertyKey, null);
				SetValue(ActiveItemsSetTypeKey, ActiveItemsSetTypeEnum.None);
				break;
		}
	}

	public static IEnumerable<ContextItem> GetActiveItems(DependencyObject d) => (IEnumerable<ContextItem>)d.GetValue(ActiveItemsProperty);
	public IEnumerable<ContextItem> ActiveItems {
		get => GetActiveItems(this);
	}
	
	public static ContextItem             GetActiveItem(DependencyObject d) => (ContextItem)d.GetValue(ActiveItemProperty);
	public        ContextItem ActiveItem {
		get => GetActiveItem(this);
	}

	public ActiveItemsSetTypeEnum ActiveItemsSetType {
		get => (ActiveItemsSetTypeEnum)GetValue(ActiveItemsSetTypeProperty);
	}

	#endregion


	#region AttachedPageContext Attached Property

	/// <summary>
	/// Registered as object, but the getter uses an "as Context" cast, so a value that is not a
	/// Context reads back as null.
	/// </summary>
	private static readonly DependencyPropertyKey PageContextPropertyKey = DependencyProperty.RegisterAttachedReadOnly("PageContext", typeof(object), typeof(PageBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));
	public static readonly  DependencyProperty           PageContextProperty = PageContextPropertyKey.DependencyProperty;

	[System.Windows.AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
	public static Context GetPageContext(FrameworkElement frameworkElement) => frameworkElement.GetValue(PageContextProperty) as Context;
	private static void SetPageContext(FrameworkElement frameworkElement, Context context) => frameworkElement.SetValue(PageContextPropertyKey, context);
	public Context PageContext {
		get => GetPageContext(this);
		private set => SetPageContext(this, value);
	}

	#endregion

	#endregion


	/// <summary>
	/// Overrides the default Background for PageBase and every derived page, not for a single
	/// instance.
	/// </summary>
	static PageBase() {
		// Set background color to nice white
		BackgroundProperty.OverrideMetadata(typeof(PageBase), new FrameworkPropertyMetadata(new SolidColorBrush(Colors.White)));
	}


	/// <summary>
	/// The context becomes both the DataContext and the inherited PageContext, so descendants can
	/// reach it even after they change their own DataContext.
	/// </summary>
	public PageBase(Context pageContext) {
		DataContext = pageContext;
		PageContext = pageContext;

		Loaded   += PageBase_Loaded;
		Unloaded += PageBase_Unloaded;
	}

	private ContextEditorWindow _owningWindow = null;
	private void PageBase_Loaded(object sender, RoutedEventArgs e) {
		// Subscribing here and unsubscribing in Unloaded keeps a page that is unloaded and loaded
		// again from holding more than one Closing handler.
		_owningWindow = (ContextEditorWindow)Window.GetWindow(this);
		OwningWindow.Closing += OnOwningWindowClosing;

		OnLoaded();
	}

	private void PageBase_Unloaded(object sender, RoutedEventArgs e) {
		if(_owningWindow != null)
			OwningWindow.Closing -= OnOwningWindowClosing;
		// Cleared after unsubscribing, so OwningWindow throws until the next Loaded.
		_owningWindow = null;

		OnUnloaded();
	}

	/// <inheritdoc cref="FrameworkElement.Loaded" />
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	protected virtual void OnLoaded() {
		// Derived method...
	}

	/// <inheritdoc cref="FrameworkElement.Unloaded" />
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	protected virtual void OnUnloaded() {
		// Derived method...
	}

	/// <summary>
	/// Runs when the owning window closes. If the user cancels at the save prompt, the window close
	/// is cancelled; otherwise PreClose gets its chance to clean up.
	/// </summary>
	protected virtual void OnOwningWindowClosing(object? sender, CancelEventArgs e) {
		if(!CanClose())
			e.Cancel = true;
		else
			PreClose();
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual void ResetLayout() {
		// Derived classes override this method to reset the window layout to its default setting
	}

	#region Public Properties


	/// <summary>
	/// Throws PropertyNotInitializedException whenever the page is not loaded, that is before
	/// Loaded or after Unloaded.
	/// </summary>
	[DebuggerHidden]
	public ContextEditorWindow OwningWindow => _owningWindow ?? throw new BriroZo.Core.Exceptions.PropertyNotInitializedException();

	#endregion

	#region Public Methods

	/// <summary>
	/// Routes Commands.ClosePage with this page as the target, so whichever handler is found up the
	/// tree does the closing.
	/// </summary>
	public void ClosePage() => Commands.ClosePage.Execute(null, this);


	/// <summary>
	/// If <see cref="IsDirty"/> is <c>true</c>, checks with the user to see if they want to save any
	/// unsaved changes, allowing the user to immediately save changes before proceeding. If
	/// <see cref="IsDirty"/> is <c>false</c>, this method always returns <c>true</c>.
	/// </summary>
	/// <returns><c>true</c> if its ok to close the page, <c>false</c> if not.</returns>
	/// <remarks>
	/// Returns <c>true</c> regardless of whether the user says to save or not. Only returns <c>false</c> if the user
	/// decides that they want to cancel out and return to the dialog rather than closing the page.
	/// </remarks>
	public bool CanClose() {
		if(!IsDirty)
			return true; else
			return SaveChanges();
	}


	protected virtual void PreClose() {
		// Derived method. Use for doing any clean-up, etc.
	}

	#endregion


	#region ISupportsIsDirtyCheck members
	/// <summary>
	/// By default a page is never dirty, so CanClose returns true without prompting. Derived pages
	/// that track edits override this together with SaveChanges.
	/// </summary>
	public virtual bool IsDirty {
		get => false;

	}



	public virtual bool SaveChanges() => true;

	public virtual void DiscardChanges() {
		// Optional Derived method
	}
	#endregion


	#region Context Menu Movement to/from 'Type' Selection
	/// <summary>
	/// GetEditorForItem binds these handlers on every editor it creates, so derived pages that call
	/// it override both; the base versions throw NotSupportedException.
	/// </summary>
	protected virtual void MoveTo_CanExecute(object sender, CanExecuteRoutedEventArgs e) => throw new NotSupportedException();

	protected virtual void MoveTo_Executed(object sender, ExecutedRoutedEventArgs e) => throw new NotSupportedException();


	/// <summary>
	/// Expects at least two values: the selected item first and the active items second. Category
	/// and Narrative get their own editors. Otherwise, any IEnumerable of ContextItem in the second
	/// slot shows the multiple-items message, and anything else shows nothing-selected.
	/// </summary>
	protected object GetEditorForItem(object[] values) {
		var     selected       = values[0];
		var     activeItems    = values[1];

		FrameworkElement editor;

		switch(selected) {
			case Category category:
				editor = new CategoryEditor(category);
				break;

			case Narrative narrative:
				editor = new NarrativeEditor(narrative);
				break;

			default:
				switch(activeItems) {
					case IEnumerable<ContextItem> contextItems:
						editor = new InfoOnlyEditor("Multiple Items Selected", "You have multiple items selected. The editor will reappear when only one item is selected.");
						break;

					default:
						editor = new InfoOnlyEditor("Nothing Selected", "You don't have anything selected. The editor will reappear when you re-select an item.");
						break;
				}

				break;

		}

		// Each move-to command is bound on the new editor itself, so the page's handlers answer it
		// while focus is inside that editor.
		Commands.MoveToCommands.ForEach((c) => editor.CommandBindings.Add(new CommandBinding(c, MoveTo_Executed, MoveTo_CanExecute)));

		return editor;
	}
	#endregion


}
