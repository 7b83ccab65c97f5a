/*
 * Sends payments to the SDK's Wallet plugin. RequestPayment flattens each PaymentItem into a
 * Hashtable keyed by its field names, JSON-encodes the list as an array, and sends it with the
 * message and the callback URL. VerifyPayment sends only the payment id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Jalsato
{
    /// <summary>
    /// One line of a payment request.
    /// </summary>
    public class PaymentItem
    {
        /// <summary>
        /// These field names become the JSON keys in RequestPayment, so renaming a field here does
        /// not change the key that is sent.
        /// </summary>
        public string itemId;
        public string itemName;
        public int unitPrice;
        public int quantity;
        public string imageUrl;
        public string description;
    }

    /// <summary>
    /// Payments through the SDK's wallet. Success answers the payment's id; failure a message.
    /// </summary>
    public class Wallet
    {
        public static void VerifyPayment (string paymentId, Action<string> onSuccess, Action<string> onFailure)
        {
            GLog.d ("Jalsato.Wallet#VerifyPayment");
            if (Application.platform == RuntimePlatform.Android) {
                Plugin.Ask ("Wallet", "verifyPayment", Plugin.Message (onSuccess), Plugin.Message (onFailure), paymentId);
            }
        }

        public static void RequestPayment (List<PaymentItem> itemList, string message, string callbackUrl, Action<string> onSuccess, Action<string> onFailure)
        {
            GLog.d ("Jalsato.Wallet#RequestPayment");
            if (Application.platform == RuntimePlatform.Android) {
                ArrayList items = new ArrayList ();
                // On Android itemList must not be null. An empty list sends an empty JSON array.
                foreach (PaymentItem item in itemList) {
                    Hashtable table = new Hashtable ();
                    table ["itemId"] = item.itemId;
                    table ["itemName"] = item.itemName;
                    // Prices and quantities are sent as they are. No total is computed here.
                    table ["unitPrice"] = item.unitPrice;
                    table ["quantity"] = item.quantity;
                    table ["imageUrl"] = item.imageUrl;
                    table ["description"] = item.description;
                    items.Add (table);
                }
                Plugin.Ask ("Wallet", "requestPayment", Plugin.Message (onSuccess), Plugin.Message (onFailure), MiniJSON.JsonEncode (items), message, callbackUrl);
            }
        }
    }
}
