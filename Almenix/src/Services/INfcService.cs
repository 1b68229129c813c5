/*
 * On Android, MainActivity feeds discovered tags to the NfcService implementation through its
 * OnTagDiscovered method.
 */
using System;
using Almenix.Foundation;
using Almenix.Models.Nfc;

namespace Almenix.Services
{
    public interface INfcService
    {
        event EventHandler<EventArgs<ITagInfo>> TagDiscovered;

        bool IsAvailable { get; }
        bool IsEnabled { get; }
        string AlertMessage { get; set; }

        void StartListening();
        void StopListening();
    }
}
