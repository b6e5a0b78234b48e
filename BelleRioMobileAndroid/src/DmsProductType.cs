namespace BelleRio.Mobile.Android
{
    /// <summary>
    /// The DMS product types the app treats specially (compared with Product.ProductType).
    /// </summary>
    public static class DmsProductType
    {
        public const int Event = 2;
    }
}
