namespace BelleRio.Mobile.Shared
{
    /// <summary>
    /// Enumeration used to specify sort direction.
    /// </summary>
    public enum SortDirection
    {
        [StringValue ("ASC")]
        Ascending,
        [StringValue ("DESC")]
        Descending
    }

}
