namespace Dravenex.Windows.Data
{
    /// <summary>
    /// Validation of a bound object, asked per binding path: an empty or null answer means valid.
    /// </summary>
    public interface IDataValidation
    {
        string GetError(string columnName);
        string GetWarning(string columnName);
    }
}
