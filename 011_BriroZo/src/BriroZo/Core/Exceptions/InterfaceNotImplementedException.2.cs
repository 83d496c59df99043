/*
 * A NotImplementedException that names an interface; a null name throws ArgumentNullException
 * while the message is built.
 */
using System.Diagnostics;

namespace BriroZo.Core.Exceptions;

[method: DebuggerHidden]
public class InterfaceNotImplementedException(string interfaceName) : NotImplementedException($"The interface '{interfaceName ?? throw new ArgumentNullException(nameof(interfaceName))}' has not been implemented");
