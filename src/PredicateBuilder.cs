using System.Linq.Expressions;
namespace Sailor.AI.Shared;

/// <summary>
/// Each combinator invokes expr2 with expr1's parameters, so the result keeps expr1's parameter
/// list.
/// </summary>
public static class PredicateBuilder
{
    /// <summary>Creates a predicate that evaluates to true.</summary>
    public static Expression<Func<T, bool>> True<T>() { return f => true; }

    /// <summary>Creates a predicate that evaluates to false.</summary>
    public static Expression<Func<T, bool>> False<T>() { return f => false; }

    /// <summary>Creates a predicate expression from the specified lambda expressions by performing a sequential OR semantics</summary>
    public static Expression<Func<T, bool>> OrElse<T>(this Expression<Func<T, bool>> expr1, Expression<Func<T, bool>> expr2)
    {
        var invokedExpr = Expression.Invoke(expr2, expr1.Parameters.Cast<Expression>());
        return Expression.Lambda<Func<T, bool>>
              (Expression.OrElse(expr1.Body, invokedExpr), expr1.Parameters);
    }

    /// <summary>Creates a predicate expression from the specified lambda expressions by performing the OR of a compound assignment, without assigning</summary>
    public static Expression<Func<T, bool>> OrAssign<T>(this Expression<Func<T, bool>> expr1, Expression<Func<T, bool>> expr2)
    {
        // Like |=, both sides are always evaluated; nothing is assigned, so any body works and the
        // tested object is left unchanged. That is exactly Or.
        return expr1.Or(expr2);
    }

    /// <summary>Creates a predicate expression from the specified lambda expressions by performing a bitwise OR semantics</summary>
    public static Expression<Func<T, bool>> Or<T>(this Expression<Func<T, bool>> expr1, Expression<Func<T, bool>> expr2)
    {
        // Does not short-circuit: both sides are always evaluated.
        var invokedExpr = Expression.Invoke(expr2, expr1.Parameters.Cast<Expression>());
        return Expression.Lambda<Func<T, bool>>
              (Expression.Or(expr1.Body, invokedExpr), expr1.Parameters);
    }

    /// <summary>Creates a predicate expression from the specified lambda expressions by performing a conditional AND operation</summary>
    public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> expr1, Expression<Func<T, bool>> expr2)
    {
        // Short-circuits, so expr2 is skipped when expr1 is false. Start an AND chain from
        // True<T>() and an OR chain from False<T>().
        var invokedExpr = Expression.Invoke(expr2, expr1.Parameters.Cast<Expression>());
        return Expression.Lambda<Func<T, bool>>
              (Expression.AndAlso(expr1.Body, invokedExpr), expr1.Parameters);
    }
}
