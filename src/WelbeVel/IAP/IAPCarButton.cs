/*
 * Product button that, once the base purchase handling has run, calls BuyItemIAP on the assigned
 * garage menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using WelbeVel;

namespace WelbeVel.IAP
{
    public class IAPCarButton : vg_IAPProductButton
    {
        [MenuName]
        public int productPurchaseMessage;
        public GarageMenu garageMenu;

        protected override void ProductPurchase(vg_IAPManagers.IAPProduct product)
        {
            print("HELLO PURCHASE");
            base.ProductPurchase(product);
            garageMenu.BuyItemIAP();
        }
    }
}
