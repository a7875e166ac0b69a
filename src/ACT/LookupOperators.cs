/*
 * Translates numeric operator codes, passed as strings, into the lookup library's LogicalOperator
 * and OperatorEnum values. Each method is a standalone mapping with no shared state, and any code
 * it does not list falls back to its enum's default value.
 */
using System.Runtime.CompilerServices;
using Act.Framework.Lookups;

namespace EVLEVAN.DataBoss.ACT
{
  internal class LookupOperators
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static LogicalOperator GetLogicalOperator(string operatorIn)
    {
      // Only the exact strings "1" and "2" are matched, so null, empty or padded input such as
      // "01" falls through to the default.
      if (operatorIn == "1")
      {
        return LogicalOperator.And;
      }
      if (operatorIn == "2")
      {
        return LogicalOperator.Or;
      }
      // default(LogicalOperator) is the enum's zero value, so an unknown code yields that member
      // rather than an error.
      return default(LogicalOperator);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static OperatorEnum GetOperatorEnum(string operatorIn)
    {
      // Codes run from "1" to "19", then jump to "100" and "101"; "0" and "20" to "99" have no
      // case.
      switch (operatorIn)
      {
        case "1":
          return OperatorEnum.NotEqualTo;
        case "2":
          return OperatorEnum.LessThan;
        case "3":
          return OperatorEnum.LessThanEqualTo;
        case "4":
          return OperatorEnum.GreaterThan;
        case "5":
          return OperatorEnum.GreaterThanEqualTo;
        case "6":
          return OperatorEnum.Contains;
        case "7":
          return OperatorEnum.NotContains;
        case "8":
          return OperatorEnum.StartsWith;
        case "9":
          return OperatorEnum.NotStartsWith;
        case "10":
          return OperatorEnum.EndsWith;
        case "11":
          return OperatorEnum.NotEndsWith;
        case "12":
          return OperatorEnum.Like;
        case "13":
          return OperatorEnum.NotLike;
        case "14":
          return OperatorEnum.BeginsWith;
        case "15":
          return OperatorEnum.NotBeginsWith;
        case "16":
          return OperatorEnum.OpenLPRBracket;
        case "17":
          return OperatorEnum.CloseLPRBracket;
        case "18":
          return OperatorEnum.OpenRPRBracket;
        case "19":
          return OperatorEnum.CloseRPRBracket;
        case "100":
          return OperatorEnum.AND2;
        case "101":
          return OperatorEnum.OR2;
        default:
          // Null, "0" and every unlisted code return OperatorEnum's zero value.
          return default(OperatorEnum);
      }
    }
  }
}
