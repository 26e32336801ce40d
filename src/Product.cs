namespace AllaVio
{
    /// <summary>
    /// The caller's product details; the dialog reads none of them.
    /// </summary>
    public class Product
    {
    }
}
