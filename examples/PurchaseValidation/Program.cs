// Validates one Android and one iTunes purchase with the validation server (run stubs/Servers first).
using System;
using System.Threading;

namespace PurchaseValidation
{
    public static class Program
    {
        public static void Main()
        {
            // Both Init calls run before any service is requested, and the device id passed to
            // protection is the same one sent in each request below.
            JcPurchaseValidationSettings.Init();
            string deviceId = CalreBex.SystemInfo.DeviceId;
            JcPurchaseValidationProtection.Init(deviceId);

            Print("Android", JcPurchaseValidationServiceFabric.GetService(new JcPurchaseValidationAndroidRequest
            {
                deviceId = deviceId,
                packageName = "com.example.syvitix",
                productId = "hero_fish",
                token = "example-purchase-token"
            }));
            Print("iTunes", JcPurchaseValidationServiceFabric.GetService(new JcPurchaseValidationItunesRequest
            {
                deviceId = deviceId,
                receiptData = "example-receipt"
            }));
        }

        /// <summary>
        /// Polls the service until it is done, then prints either the response's status and sku or
        /// its error. The using block disposes the service on both paths.
        /// </summary>
        private static void Print(string name, JcPurchaseValidationService service)
        {
            using (service)
            {
                while (service.MoveNext())
                {
                    // Waits 10 ms between polls, so the loop does not spin while MoveNext still
                    // reports work left.
                    Thread.Sleep(10);
                }
                if (string.IsNullOrEmpty(service.Error))
                {
                    // Response is read only when Error is null or empty.
                    Console.WriteLine("{0}: {1} (sku \"{2}\")", name, service.Response.purchaseStatus, service.Response.sku);
                }
                else
                {
                    Console.WriteLine("{0}: error: {1}", name, service.Error);
                }
            }
        }
    }
}
