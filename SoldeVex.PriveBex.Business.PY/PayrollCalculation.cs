using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using SoldeVex.PriveBex.Data.Access;

namespace SoldeVex.PriveBex.Business.PY
{
    // The groups a wage type's formula can belong to; PHRPYFORMULA.FormulaGroup holds the member's name.
    public enum pyFormulaGroupTypeEnum
    {
        // Whether the wage type applies: a non-zero value means it does.
        Eligibility
    }

    /// <summary>
    /// Evaluates the formulas kept per wage type and formula group in table PHRPYFORMULA (WageType, FormulaGroup,
    /// Formula). A formula is a System.Data expression (as DataTable.Compute takes it) whose names are payroll
    /// variables, for example <c>IIF(daytype = 'WD', 1, 0)</c>.
    /// </summary>
    public static class PayrollCalculation
    {
        // Quoted text or a name inside a formula; only names are replaced, so text such as 'WD' is kept as written.
        private static readonly Regex FormulaToken = new Regex(@"'(?:[^']|'')*'|\b[A-Za-z_][A-Za-z0-9_]*\b");

        // The value of the wage type's formula of the group over the given variables, or 0 when the wage type has no such formula.
        public static object GetFormulaValue(string wageType, pyFormulaGroupTypeEnum group, Dictionary<string, object> variables)
        {
            // One database object per call: the callers evaluate formulas in parallel.
            IDatabase db = DatabaseFactory.Create();
            string formula = db.GetData("PHRPYFORMULA", new List<WhereClause>
            {
                new WhereClause { FieldName = "WageType", Operator = WhereClauseOperator.Equal, TargetValue = wageType },
                new WhereClause { FieldName = "FormulaGroup", Operator = WhereClauseOperator.Equal, TargetValue = group.ToString() }
            }).Select(x => x["Formula"].ToString()).FirstOrDefault();

            if (string.IsNullOrWhiteSpace(formula))
                return 0M;

            // Each name that is a variable with a plain value is replaced by that value; any other name is left for
            // the evaluator, which reports a name it does not know.
            string expression = FormulaToken.Replace(formula, token =>
            {
                object value;
                if (token.Value.StartsWith("'") || variables == null || !variables.TryGetValue(token.Value, out value))
                    return token.Value;
                return ToLiteral(value) ?? token.Value;
            });

            return new DataTable().Compute(expression, null);
        }

        // A variable's value written as an expression literal: numbers (and text holding a number) as numbers,
        // true/false as such, other text quoted; null for a value that is not a plain value (lists, objects).
        private static string ToLiteral(object value)
        {
            if (value == null || value is DBNull)
                return "''";
            if (value is bool)
                return (bool)value ? "true" : "false";
            if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint
                || value is long || value is ulong || value is float || value is double || value is decimal)
                return ToNumber(Convert.ToDecimal(value, CultureInfo.InvariantCulture));
            string text = value as string;
            if (text == null)
                return null;
            decimal number;
            if (decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out number))
                return ToNumber(number);
            return "'" + text.Replace("'", "''") + "'";
        }

        // A number as an expression literal; a negative one is bracketed so it can follow an operator.
        private static string ToNumber(decimal number)
        {
            string text = number.ToString(CultureInfo.InvariantCulture);
            return number < 0 ? "(" + text + ")" : text;
        }
    }
}
