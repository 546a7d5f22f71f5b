/// <summary>
/// The store products, as UnityIAPManager names them.
/// </summary>
public enum IAPProducts
{
    dollor1p99,
    dollor2p99,
    dollor4p99,
    dollor9p99,
    dollor19p99_12m,
    dollor49p99,
    sale0p99,
    onsale0p99test,
    onsale0p991000k,
    sale1p99,
    onsale4p99test,
    piggybank,
}
