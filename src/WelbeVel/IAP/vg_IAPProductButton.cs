using UnityEngine;

namespace WelbeVel.IAP
{
    /// <summary>
    /// Button that buys its product; ProductPurchase runs once it is paid.
    /// </summary>
    public class vg_IAPProductButton : MonoBehaviour
    {
        [IAPProduct]
        public string productId;

        public void OnClick()
        {
            vg_IAPManagers.instance.BuyProduct(productId, ProductPurchase);
        }

        protected virtual void ProductPurchase(vg_IAPManagers.IAPProduct product)
        {
            Debug.Log("Purchased " + productId);
        }
    }
}
