using System;

namespace Syvitix
{
    /// <summary>
    /// статус ответа на активацию промокода
    /// </summary>
    [Serializable]
    public enum PromocodeResponseStatus
    {
        /// <summary>
        /// Names are upper case and the type is Serializable, so they may be matched by name when
        /// parsed. Renaming an entry changes its serialized form.
        /// </summary>
        ERROR,
        SUCCESS,
        ALLREADY_GRABBED
    }
}
