// The library's files call the extension methods of BriroZo.Wpf.Extensions without importing it.
global using BriroZo.Wpf.Extensions;
