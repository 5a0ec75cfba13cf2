using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

/// <summary>
/// Reads whole files into memory without blocking the frame, keeping the last few buffers so
/// that reopening a file does not read it again.
/// </summary>
public class ISBufferLoader
{
    protected int __nbBuffers;
    protected List<KeyValuePair<string, byte[]>> __buffers = new List<KeyValuePair<string, byte[]>>();

    public ISBufferLoader(int _nbBuffers)
    {
        __nbBuffers = Math.Max(1, _nbBuffers);
    }

    /// <summary>
    /// Coroutine: reads the file ("file:///" prefix allowed) on a worker thread, then calls back
    /// on the main thread with its bytes, or null when it can't be read.
    /// </summary>
    public IEnumerator loadFileAsync(string _url, Action<byte[]> _callback)
    {
        string path = _url.StartsWith("file:///") ? _url.Substring(8) : _url;
        for (int i = 0; i < __buffers.Count; i++)
        {
            if (__buffers[i].Key == path)
            {
                _callback(__buffers[i].Value);
                yield break;
            }
        }

        Task<byte[]> read = Task.Run(() => File.Exists(path) ? File.ReadAllBytes(path) : null);
        while (!read.IsCompleted)
        {
            yield return null;
        }
        byte[] data = read.IsFaulted ? null : read.Result;
        if (data != null)
        {
            // The oldest buffer is dropped to make room.
            if (__buffers.Count >= __nbBuffers)
            {
                __buffers.RemoveAt(0);
            }
            __buffers.Add(new KeyValuePair<string, byte[]>(path, data));
        }
        _callback(data);
    }
}
