/*
 * BuyProduct looks up the product record by id and passes the id to Store.Buy; onPurchased gets
 * that record only when the store answers paid, and otherwise a log line is written.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WelbeVel.IAP
{
    /// <summary>
    /// Store manager: the products on sale, bought through the store.
    /// </summary>
    public class vg_IAPManagers : Singleton<vg_IAPManagers>
    {
        [System.Serializable]
        public class IAPProduct
        {
            [IAPProduct]
            public string id;
        }

        public List<IAPProduct> products;

        public void BuyProduct(string id, System.Action<IAPProduct> onPurchased)
        {
            // Find gives null when no product has this id, and the purchase still goes ahead, so
            // onPurchased can receive null.
            IAPProduct product = products.Find(p => p.id == id);
            Store.Buy(id, paid =>
            {
                if (paid)
                    onPurchased(product);
                else
                    Debug.Log("Purchase of " + id + " not paid");
            });
        }
    }
}
