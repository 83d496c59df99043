/*
 * Declares a record struct holding a single bool that defaults to true.
 */
namespace BriroZo.Printing;

public record struct Foof(bool value = true);
