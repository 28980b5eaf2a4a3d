/*
 * Shows a Facebook canvas payment test screen. A text field holds the product, and the button
 * calls FB.Canvas.Pay for that product with the purchaseitem action and a quantity of 1, handing
 * the result to HandleResult.
 */
namespace Facebook.Unity.Example
{
    using UnityEngine;

    internal class Pay : MenuBase
    {
        private string payProduct = string.Empty;

        protected override void GetGui()
        {
            this.LabelAndTextField("Product: ", ref this.payProduct);

            if (this.Button("Call Pay"))
            {
                this.CallFBPay();
            }

            GUILayout.Space(10);
        }

        private void CallFBPay()
        {
            // The quantity range, request id, price point and test currency are passed by name as
            // null.
            FB.Canvas.Pay(
                this.payProduct,
                "purchaseitem",
                1,
                quantityMin: null,
                quantityMax: null,
                requestId: null,
                pricepointId: null,
                testCurrency: null,
                callback: HandleResult);
        }
    }
}
