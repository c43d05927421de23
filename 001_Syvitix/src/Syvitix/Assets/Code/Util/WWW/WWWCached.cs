/*
 * Loads a texture from a URL as a coroutine-style enumerator and keeps the downloaded bytes on
 * disk, so later requests for the same URL read a local file instead. The first MoveNext picks the
 * source: the cached file if it exists, otherwise the web. Each MoveNext returns true while the
 * request is pending. When the request finishes, it records Error and Texture, writes fresh web
 * bytes to the cache on a worker thread, or deletes a cached file that failed to load. Error and
 * Texture are only set once MoveNext has returned false.
 */
namespace Syvitix.Assets.Code.Util.WWW
{
    using System;
    using UnityEngine;
    using System.Collections;
    using Syvitix.Assets.Code.Extensions;

    public class WWWCached : IEnumerator, IDisposable
    {
        private WWW _www;
        private string _filePath;
        private string _filePathETag;
        private string _url;
        private bool _web;
       
        public string Error { get; private set; }
        public Texture2D Texture { get; private set; }
        /// <summary>
        /// The cache directory is created if missing. The file name comes from GetMD5 of the URL,
        /// so the same URL always maps to the same cache file.
        /// </summary>
        public WWWCached(string url)
        {                                        
            _url = url;
            string dir = string.Format("{0}/ImageCacheByMD5", Application.persistentDataPath);

            if (!System.IO.Directory.Exists(dir))
            {
                System.IO.Directory.CreateDirectory(dir);
            }

            _filePath = string.Format("{0}/{1}", dir, url.GetMD5());
        }

        private void InitWWW()
        {
            // _web records which source was chosen. OnLoadComplete depends on it to decide whether
            // to write the cache or delete it.
            _web = true;
            string path = _filePath;
            if (System.IO.File.Exists(_filePath))
            {
                _web = false;
                string file = "file://" + path;            
                _www = new WWW(file);                
            }
            else
            {
                _www = new WWW(_url);
            }
        }

        private void OnLoadComplete()
        {         
            if (string.IsNullOrEmpty(_www.error))
            {             
                if (_web)
                {
                    // The worker thread writes its own copy of the bytes, so _www is only read on
                    // the calling thread. It writes beside the cached file and then moves it into
                    // place, so a request that starts meanwhile never reads a partly written file.
                    byte[] bytes = new byte[_www.bytes.Length];
                    Array.Copy(_www.bytes, bytes, _www.bytes.Length);
                    System.Threading.ThreadPool.QueueUserWorkItem((state) => {
                        var tempFilePath = _filePath + "." + Guid.NewGuid().ToString("N");
                        System.IO.File.WriteAllBytes(tempFilePath, bytes);
                        if (System.IO.File.Exists(_filePath))
                        {
                            System.IO.File.Delete(_filePath);
                        }
                        System.IO.File.Move(tempFilePath, _filePath);
                    });
                }
            }
            else
            {
                // A cached file that fails to load is deleted, so the next request for this URL
                // downloads it again instead of failing on the same file.
                if (!_web)
                {
                    System.Threading.ThreadPool.QueueUserWorkItem((state) => {
                        if (System.IO.File.Exists(_filePath))
                        {
                            System.IO.File.Delete(_filePath);
                        }
                    });
                }
                Debug.Log("WWW ERROR " + _www.error);
            }

            Error = _www.error;
            Texture = _www.texture;
        }

        /// <summary>
        /// The request is created lazily on the first call. If it finishes after two pending
        /// frames, the calls return true, true, then false, which ends a yield loop.
        /// </summary>
        public bool MoveNext()
        {
            if (_www == null)
            {
                InitWWW();
            }

            var progressOk = _www.isDone;
            if (progressOk)
            {
                OnLoadComplete();
                return false;
            }

            return true;
        }

        public void Reset()
        {          
        }

        public object Current { get; private set; }

        public void Dispose()
        {
            _www.Dispose();
        }
    }
}
