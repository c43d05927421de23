/*
 * Serializable data shapes for a promo code exchange: the request carries an app id and a code,
 * and the response carries a status and a promo id.
 */
using System;

namespace Syvitix
{
    [Serializable]
    public class PromocodeRequest
    {
        public string AppId;
        public string Code;
    }

    [Serializable]
    public class PromocodeResponse
    {
        public PromocodeResponseStatus Status;
        public string PromoId;
    }
}
