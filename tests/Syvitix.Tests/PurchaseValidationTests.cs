/*
 * Checks the purchase validation client end to end against a local HTTP server. The constructor
 * starts the server, maps the purchase host name to its port, and initializes the settings and the
 * protection with the local device id, all before any service is built. Each test gets a service
 * from the fabric, drives it to completion with Run, and then checks its Error and Response.
 */
using System;
using System.Threading;
using Servers;
using UnityEngine;
using Xunit;

namespace Syvitix.Tests
{
    public class PurchaseValidationTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own server and a
        /// receipt recorded in one test does not carry into another; Dispose stops it.
        /// </summary>
        private readonly PurchaseValidationServer _server = new PurchaseValidationServer();

        public PurchaseValidationTests()
        {
            TestGame.Serve(_server, "purchasevalidation.example");
            JcPurchaseValidationSettings.Init();
            // The local device id given here is the one replies are checked against; the last test
            // expects a request for another device to be rejected.
            JcPurchaseValidationProtection.Init(CalreBex.SystemInfo.DeviceId);
        }

        public void Dispose()
        {
            _server.Stop();
        }

        /// <summary>
        /// Pumps the service like a coroutine, sleeping 10 ms between steps so the server's reply
        /// can arrive, then disposes it and returns the same instance so Error and Response stay
        /// readable.
        /// </summary>
        private static JcPurchaseValidationService Run(JcPurchaseValidationService service)
        {
            while (service.MoveNext())
            {
                Thread.Sleep(10);
            }
            service.Dispose();
            return service;
        }

        private static JcPurchaseValidationService Android(string deviceId, string productId)
        {
            // The package name and token are fixed; only the device and product vary between
            // tests.
            return Run(JcPurchaseValidationServiceFabric.GetService(new JcPurchaseValidationAndroidRequest { deviceId = deviceId, packageName = "com.example.syvitix", productId = productId, token = "token" }));
        }

        [Fact]
        public void RequestComesBackUnpaid()
        {
            var service = Android(CalreBex.SystemInfo.DeviceId, "hero_fish");
            // Error is passed as the failure message so a failing run shows the service's own
            // error text.
            Assert.True(string.IsNullOrEmpty(service.Error), service.Error);
            Assert.Equal(JcPurchaseStatus.NOT_PAID, service.Response.purchaseStatus);
            Assert.Equal("hero_fish", service.Response.sku);
        }

        [Fact]
        public void RecordedPurchaseComesBackPaid()
        {
            // The paid state is keyed by the receipt string, so the iTunes request below has to
            // send the same "receipt-1".
            _server.RecordPaid("receipt-1");
            var service = Run(JcPurchaseValidationServiceFabric.GetService(new JcPurchaseValidationItunesRequest { deviceId = CalreBex.SystemInfo.DeviceId, receiptData = "receipt-1" }));
            Assert.Equal(JcPurchaseStatus.PAID, service.Response.purchaseStatus);
        }

        [Fact]
        public void UndecryptableRequestGivesBrokenRequestEncrypt()
        {
            // This overload takes a raw request string and a service name; a plain string the
            // server cannot decrypt should end in ERROR_REQUEST_ENCRYPT.
            var service = Run(JcPurchaseValidationServiceFabric.GetService("not-encrypted", JcPurchaseValidationServiceName.PurchaseStatusAndroid));
            Assert.Equal(JcPurchaseValidationService.ERROR_REQUEST_ENCRYPT, service.Error);
        }

        [Fact]
        public void ReplyForAnotherDeviceGivesBrokenResponseData()
        {
            // The request names a device other than the one Protection was initialized with, so
            // the reply is treated as broken and no Response is kept.
            var service = Android("another-device", "hero_fish");
            Assert.Equal(JcPurchaseValidationService.ERROR_BROKEN_REPONSE, service.Error);
            Assert.Null(service.Response);
        }
    }
}
