/*
 * Builds a ComponentResourceKey from a lambda that reads a static member. The key's type is the
 * member's declaring type, and its id is "FullTypeName.MemberName".
 */
using System.Linq.Expressions;
using System.Windows;

namespace BriroZo.Wpf;

#nullable enable



public static class ResourceKeyGenerator
{
	public static ComponentResourceKey
	GenerateKey(Expression<Func<ComponentResourceKey>> expression)
	{
		// The cast throws InvalidCastException if the lambda body is anything other than a plain
		// member access.
		var
		body = (MemberExpression) expression.Body;

		var
		key = string.Format("{0}.{1}", body.Member.DeclaringType?.FullName, body.Member.Name);

		var
		result = new ComponentResourceKey(body.Member.DeclaringType, key);

		return
		result;
	}
}
