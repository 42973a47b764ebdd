using System;
using System.Collections.Generic;
using com.evvidor.runtime;
using flash.events;
using UnityEngine;

namespace com.evvidor.bigfarm.network
{
    /// <summary>
    /// Sends game packets to the server at API_URL, one request at a time in the order they were
    /// queued, each as a form POST with the session, sequence and user fields added. Packets wait
    /// in the queue for a short delay so that several go out together; setCustomDelay shortens
    /// that wait and forseSend ends it. Each JSON answer goes to the packet's handler, error
    /// answers included. A failed request, or an error answer to a packet nobody waits for, opens
    /// the connection window, and nothing more is sent until the session is reset.
    /// </summary>
    public class BigFarmNetwork : IRuntime
    {
        public delegate void Callback(BigFarmNetworkPacket packet, JSONObject response);

        public static string API_URL;
        public static string VIEWER_ID;
        public static string SESSION_ID;
        public static bool ADMIN_MODE;
        public static string AUTH_KEY;

        /// <summary>
        /// Updates a queued packet waits before the queue is sent.
        /// </summary>
        private const int DEFAULT_DELAY = 60;

        private static BigFarmNetwork _instance;

        private List<BigFarmNetworkPacket> _queue = new List<BigFarmNetworkPacket>();
        private int _delay = DEFAULT_DELAY;
        private bool _sending;
        private uint _seq;
        private WWW _request;
        private BigFarmNetworkPacket _requestPacket;
        private bool _stopped;

        public static BigFarmNetwork instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new BigFarmNetwork();
                }
                return _instance;
            }
            set { _instance = value; }
        }

        public void sendPacket(BigFarmNetworkPacket packet, Callback handler = null)
        {
            packet.handler = handler;
            _queue.Add(packet);
        }

        /// <summary>
        /// The queue goes out after at most this many updates.
        /// </summary>
        public void setCustomDelay(int delay)
        {
            _delay = Math.Min(_delay, delay);
        }

        /// <summary>
        /// Sends the queue now instead of after the delay.
        /// </summary>
        public void forseSend()
        {
            _delay = 0;
            update();
        }

        public void update(FEvent e = null)
        {
            if (_request != null)
            {
                if (!_request.isDone)
                {
                    return;
                }
                onRequestDone();
            }

            if (_stopped || _queue.Count == 0)
            {
                return;
            }

            if (!_sending)
            {
                if (_delay > 0)
                {
                    _delay--;
                    return;
                }
                _sending = true;
            }
            sendNext();
        }

        public void fixedUpdate(FEvent e = null)
        {
        }

        public void onGUI(FEvent e = null)
        {
        }

        private void sendNext()
        {
            _requestPacket = _queue[0];
            _queue.RemoveAt(0);

            if (!string.IsNullOrEmpty(SESSION_ID))
            {
                _requestPacket.addField(BigFarmNetworkPacket.FIELD_SID, SESSION_ID);
            }
            if (!string.IsNullOrEmpty(VIEWER_ID))
            {
                _requestPacket.addField(BigFarmNetworkPacket.FIELD_UID, VIEWER_ID);
            }
            _requestPacket.addField(BigFarmNetworkPacket.FIELD_SEQ, ++_seq);
            if (ADMIN_MODE)
            {
                _requestPacket.addField(BigFarmNetworkPacket.FIELD_ADMIN_MODE, 1);
                if (AUTH_KEY != null)
                {
                    _requestPacket.addField(BigFarmNetworkPacket.FieldAuthKey, AUTH_KEY);
                }
            }

            WWWForm form = new WWWForm();
            foreach (KeyValuePair<string, string> field in _requestPacket.ToDictionary())
            {
                form.AddField(field.Key, field.Value);
            }
            _request = new WWW(API_URL, form);

            if (_queue.Count == 0)
            {
                _sending = false;
                _delay = DEFAULT_DELAY;
            }
        }

        private void onRequestDone()
        {
            WWW request = _request;
            BigFarmNetworkPacket packet = _requestPacket;
            _request = null;
            _requestPacket = null;

            if (request.error != null)
            {
                stop(packet, "disconnect", request.error);
                return;
            }

            JSONObject response;
            try
            {
                response = new JSONObject(request.text);
            }
            catch (Exception ex)
            {
                stop(packet, "bad answer", ex.Message);
                return;
            }

            if (packet.handler != null)
            {
                packet.handler(packet, response);
            }
            else if (response["error"] != null)
            {
                stop(packet, response["error"].str, request.text);
                return;
            }
            packet.kill();
        }

        private void stop(BigFarmNetworkPacket packet, string reason, string details)
        {
            Debug.LogError("BigFarmNetwork: " + packet.ToDictionary()[BigFarmNetworkPacket.FIELD_METHOD] + " failed: " + details);
            _stopped = true;
            _queue.Clear();
            EcoFarm.Game.Facade.UserInterface.ShowConnectionWindow(reason);
        }
    }
}
