using System.Collections.Generic;

namespace CB_ProductInfo
{
    /// <summary>
    /// Answers the product tool: each entry name with its values.
    /// </summary>
    public interface ICbProductInfo
    {
        IDictionary<string, string[]> ProductInfos(IDictionary<string, string[]> parameters);
    }
}
