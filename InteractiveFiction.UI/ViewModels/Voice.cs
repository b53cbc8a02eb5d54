using System.Collections.Generic;
using System.Diagnostics;

namespace InteractiveFiction.UI.ViewModels
{
    /// <summary>
    /// Reads script lines aloud through the espeak-ng program.
    /// </summary>
    public class Voice
    {
        private Queue<string> _lines = new Queue<string>();

        public void EnqueueLine(string line)
        {
            _lines.Enqueue(line);
        }

        public void Speak()
        {
            while (_lines.Count > 0)
            {
                // Each line is read to its end before the next one starts, so they keep their order.
                ProcessStartInfo info = new ProcessStartInfo("espeak-ng");
                info.ArgumentList.Add(_lines.Dequeue());
                using (Process process = Process.Start(info))
                    process.WaitForExit();
            }
        }
    }
}
