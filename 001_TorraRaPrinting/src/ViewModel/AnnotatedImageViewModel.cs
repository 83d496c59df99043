/*
 * Pairs an annotated image with its running print number, and wraps a list of such pairs as a
 * read-only collection.
 */
using System.Collections.ObjectModel;
using BriroZo.Model;

namespace TorraRa.Printing.ViewModel;

public record AnnotatedImageViewModel(AnnotatedImage AnnotatedImage, int ImageNumber);

public class AnnotatedImageViewModelCollection(IList<AnnotatedImageViewModel> annotatedImageViewModels) : ReadOnlyCollection<AnnotatedImageViewModel>(annotatedImageViewModels);
