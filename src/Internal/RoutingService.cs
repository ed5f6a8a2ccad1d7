/*
 * Switches audio routing by changing AudioManager state. Speaker routing sets the mode back to
 * Normal, and Earpiece routing disables the speakerphone and enters communication mode. Any
 * exception is logged and reported as false, and any other Routing value changes nothing but still
 * returns true.
 */
using System;
using Android.App;
using Android.Media;
using RENBEVIA.Foundation.Audio.Abstractions.Contracts;
using RENBEVIA.Foundation.Audio.Abstractions.Models;
using RENBEVIA.Foundation.Logger;
using Application = Android.App.Application;

namespace RENBEVIA.Foundation.Audio.Droid.Internal
{
    internal class RoutingService : IRoutingService
    {
        private readonly AudioManager _audioManager;

        public RoutingService()
        {
            _audioManager = (AudioManager)Application.Context.GetSystemService(Android.Content.Context.AudioService);
        }

        public bool SetRouting(Routing routing)
        {
            try
            {
                switch (routing)
                {
                    case Routing.Speaker:
                        // Speaker routing only resets the mode. It leaves SpeakerphoneOn as it
                        // was.
                        _audioManager.Mode = Mode.Normal;
                        break;
                    // Earpiece routing turns the speakerphone off and switches to communication
                    // mode, in that order.
                    case Routing.Earpiece:
                        _audioManager.SpeakerphoneOn = false;
                        _audioManager.Mode = Mode.InCommunication;
                        break;
                }

                Log.Message($"Routing is set to {routing} - Mode: {_audioManager.Mode} - Speaker on: {_audioManager.SpeakerphoneOn}");
                return true;
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return false;
            }
        }
    }
}
