namespace BelleRio.Mobile.Shared
{
    /// <summary>
    /// Is the interface for SQL Criteria that will be used by the underlying model to return items from the
    /// database.
    /// </summary>
    public interface ISQLCriterion
    {
        string GetJoins();
        string GetSQL ();
    }
}
