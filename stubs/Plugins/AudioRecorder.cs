// Stand-in for Plugin.AudioRecorder: a recording is the file the device was given.
using System;
using System.Threading.Tasks;

namespace Plugin.AudioRecorder
{
    public class AudioRecorderService
    {
        TaskCompletionSource<string> m_Recording;

        public bool StopRecordingOnSilence { get; set; }
        public bool StopRecordingAfterTimeout { get; set; }
        public TimeSpan TotalAudioTimeout { get; set; }
        public bool IsRecording => m_Recording != null;

        // Starts recording; the inner task ends with the recorded file (null when nothing was recorded).
        public Task<Task<string>> StartRecording()
        {
            m_Recording = new TaskCompletionSource<string>();
            var recording = m_Recording;
            var file = DeviceState.TakeGivenFile();
            Task.Delay(TimeSpan.FromSeconds(1)).ContinueWith(t => Finish(recording, file));
            return Task.FromResult(recording.Task);
        }

        public Task StopRecording(bool continueProcessing = true)
        {
            Finish(m_Recording, null);
            return Task.CompletedTask;
        }

        void Finish(TaskCompletionSource<string> recording, string file)
        {
            if (recording == null || !recording.TrySetResult(file))
                return;
            if (m_Recording == recording)
                m_Recording = null;
        }
    }
}
