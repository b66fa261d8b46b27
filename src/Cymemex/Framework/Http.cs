/*
 * Sends form data by POST to a URL and hands the finished request to a callback. Both Connect
 * overloads run the Get coroutine on Core.I, and the overload without a form passes null. The
 * callback runs after the result is logged and one end-of-frame wait has passed, whether the
 * request succeeded or failed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using System;
using Steamworks;
using System.Collections.Generic;

namespace Cymemex.Framework
{
    //---------------------------------------------------------
    public class Http
    {
        /// <summary> 通信しコールバックする </summary>
        public void Connect(string url, Action<UnityEngine.Networking.UnityWebRequest> complete)
        {
            Core.I.StartCoroutine(Get(url, null, complete));
        }

        /// <summary> 通信しコールバックする </summary>
        public void Connect(string url, WWWForm form, Action<UnityEngine.Networking.UnityWebRequest> complete)
        {
            Core.I.StartCoroutine(Get(url, form, complete));
        }

        private IEnumerator Get(string url, WWWForm form, Action<UnityEngine.Networking.UnityWebRequest> complete)
        {
            using (var request = UnityEngine.Networking.UnityWebRequest.Post(url, form))
            {
                request.SetRequestHeader("Accept-Language", "ja");

                //リクエストを行い、終了するのを待つ
                yield return request.SendWebRequest();

                //正常受信でない場合は報告
                if (request.isHttpError || request.isNetworkError)
                {
                    Debug.unityLogger.Log("Failure");
                    Debug.unityLogger.Log(request.url + " / " + request.error);
                }
                else
                {
                    Debug.unityLogger.Log("Success : " + request.url);
                }

                yield return new WaitForEndOfFrame();

                // The callback runs inside the using block, so the request is disposed once the
                // callback returns and must not be kept for later use.
                complete?.Invoke(request);
            }
        }
    }
}
