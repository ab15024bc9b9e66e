namespace MiraRio.Functions
{
    /// <summary>
    /// Codes of Filter.O that the storage server reads (QueryBuilder): 2 a range of two values, 3 an IN list.
    /// </summary>
    internal enum EOperator { Between = 2 }

    internal enum SqlOperator { And = 2 }

    internal enum OperatorEnum { IN = 3 }
}
