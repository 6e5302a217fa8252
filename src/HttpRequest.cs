/*
 * Wraps a single Unity WWW download and polls it each frame from Update, exposing the outcome
 * through the p_ properties and the OnRequestFinished callback. SendRequest starts a request and
 * sets p_loading. Update then ends it in one of four ways: transport error, empty response,
 * success with p_fileData set, or timeout. Each way disposes the WWW, clears p_loading and fires
 * OnRequestFinished once.
 */
using System;
using UnityEngine;

public class HttpRequest : MonoBehaviour {

    public enum RequestError
    {
        NONE,
        EMPTY_RESPONSE,
        TIMEOUT,
        OTHER
    }


    public bool p_loading { get; private set;}
    public RequestError p_error { get; private set; }
    public string p_errorMessage { get; private set;}
	public byte[] p_fileData { get; private set;}

    /// <summary>
    /// Initialised to an empty delegate so Update can invoke it without a null check.
    /// </summary>
    public System.Action OnRequestFinished = delegate { };

    private float m_timeout;
    private WWW m_wwwRequest;

    void Awake()
    {
        p_loading = false;
        p_errorMessage = null;
		p_fileData = null;
        p_error = HttpRequest.RequestError.NONE;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (m_wwwRequest != null)
        {
            // The timeout counts down in frame time, so it only advances while this component's
            // Update runs. A 5 second timeout at 60 frames per second lasts about 300 frames.
            m_timeout -= Time.deltaTime;
            if (!string.IsNullOrEmpty(m_wwwRequest.error))
            {
                p_errorMessage = m_wwwRequest.error;
                p_error = HttpRequest.RequestError.OTHER;
                p_loading = false;
                m_wwwRequest.Dispose();
                m_wwwRequest = null;
				p_fileData = null;
                OnRequestFinished();
                return;
            }
            else if (m_wwwRequest.isDone)
            {
                // A finished request with no bytes or with null text is reported as EMPTY_RESPONSE
                // rather than success.
                if (m_wwwRequest.bytesDownloaded <= 0 || m_wwwRequest.text == null)
                {
                    p_errorMessage = "REQUEST EMPTY RESPONSE";
                    p_loading = false;
                    m_wwwRequest.Dispose();
                    m_wwwRequest = null;
					p_fileData = null;
                    p_error = HttpRequest.RequestError.EMPTY_RESPONSE;
                    OnRequestFinished();
                    return;
                }
            }

            if (m_wwwRequest.isDone)
            {
                p_errorMessage = null;
                p_loading = false;
                try
                {
                    p_fileData = m_wwwRequest.bytes;
                    p_error = HttpRequest.RequestError.NONE;
                }
                catch (Exception ex)
                {
                    p_errorMessage = ex.Message;
                    p_error = HttpRequest.RequestError.OTHER;
                }
                m_wwwRequest.Dispose();
                m_wwwRequest = null;
                OnRequestFinished();
            }
            else if (m_timeout < 0)
            {
                p_errorMessage = "REQUEST TIMEOUT";
                p_loading = false;
				p_fileData = null;
                p_error = HttpRequest.RequestError.TIMEOUT;
                m_wwwRequest.Dispose();
                m_wwwRequest = null;
                OnRequestFinished();
            }
        }
    }

    public void SendRequest(string url, float timeout, WWWForm form = null)
    {
        m_timeout = timeout;
        p_error = HttpRequest.RequestError.NONE;
        p_errorMessage = null;
        // Starting a new request disposes any one still running, so that earlier request never
        // fires OnRequestFinished. p_fileData from an earlier request stays as it was until this
        // one ends.
        if (m_wwwRequest != null)
            m_wwwRequest.Dispose();
        if (form != null)
        {
            m_wwwRequest = new WWW(url, form);
        }
        else
        {
            m_wwwRequest = new WWW(url);
        }

        p_loading = true;
    }
}
