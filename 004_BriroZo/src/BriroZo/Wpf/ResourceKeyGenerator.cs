/*
 * Builds a ComponentResourceKey from a lambda that reads a member, keyed by its declaring type and
 * "FullTypeName.MemberName".
 */
using System.Linq.Expressions;
using System.Windows;

namespace BriroZo.Wpf;

public static class ResourceKeyGenerator
{
    public static ComponentResourceKey GenerateKey(Expression<Func<ComponentResourceKey>> expression)
    {
        var memberExpression = (MemberExpression)expression.Body;
        string keyName = $"{memberExpression.Member.DeclaringType?.FullName}.{memberExpression.Member.Name}";

        return new ComponentResourceKey(memberExpression.Member.DeclaringType, keyName);
    }
}
