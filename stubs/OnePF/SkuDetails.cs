// Stand-in for the OpenIAB billing plugin (OnePF), own code: src only converts OnePF.SkuDetails into its own types.
namespace OnePF
{
    public class SkuDetails
    {
        public string Sku { get; set; }
        public string Price { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
    }
}
