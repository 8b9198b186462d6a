// Replacement for the phone's download helper (the Java class io.skn.downloadhelper.DownloadHelper
// that AndroidDownloader reaches through the Android bridge). It does the real work with HttpClient:
// each download runs in the background and keeps a record that json() reports.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace io.skn.downloadhelper
{
    public class DownloadHelper
    {
        private static readonly HttpClient client = new HttpClient();
        private static readonly TimeSpan retryDelay = TimeSpan.FromSeconds(3);

        private class Record
        {
            public long id;
            public string serverURL;
            public long size = -1;
            public long downloaded = 0;
            public string error = "";
            public bool isDownloading = true;
            public string waiting = "";

            internal string file;
            internal CancellationTokenSource cancel = new CancellationTokenSource();
            internal Task task;
        }

        private readonly List<Record> records = new List<Record>();
        private long nextId = 1;

        public DownloadHelper(object context)
        {
        }

        /// <summary>
        /// Starts fetching src into the file dst ("file://" dropped) and returns the new record's id.
        /// </summary>
        public long start(string src, string dst)
        {
            Record record;
            lock (this.records)
            {
                record = new Record { id = this.nextId++, serverURL = src, file = dst.Replace("file://", "") };
                this.records.Add(record);
            }
            record.task = Task.Run(() => this.Fetch(record));
            return record.id;
        }

        /// <summary>
        /// An HTTP error status ends the record with an error; a connection that gets no answer keeps
        /// it downloading, waiting to retry.
        /// </summary>
        private async Task Fetch(Record record)
        {
            CancellationToken token = record.cancel.Token;
            while (true)
            {
                try
                {
                    using (HttpResponseMessage response = await client.GetAsync(record.serverURL, HttpCompletionOption.ResponseHeadersRead, token))
                    {
                        if (!response.IsSuccessStatusCode)
                        {
                            this.Set(record, r => { r.error = "HTTP " + (int)response.StatusCode + " " + response.ReasonPhrase; r.isDownloading = false; r.waiting = ""; });
                            return;
                        }
                        this.Set(record, r => { r.size = response.Content.Headers.ContentLength ?? -1; r.downloaded = 0; r.waiting = ""; });
                        Directory.CreateDirectory(Path.GetDirectoryName(record.file));
                        using (Stream input = await response.Content.ReadAsStreamAsync(token))
                        using (FileStream output = File.Create(record.file))
                        {
                            byte[] buffer = new byte[81920];
                            int n;
                            while ((n = await input.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
                            {
                                output.Write(buffer, 0, n);
                                output.Flush();
                                this.Set(record, r => r.downloaded += n);
                            }
                        }
                        this.Set(record, r => { r.size = r.downloaded; r.isDownloading = false; });
                        return;
                    }
                }
                catch (OperationCanceledException) when (token.IsCancellationRequested)
                {
                    return;
                }
                catch (Exception e) when (e is HttpRequestException || e is IOException || e is TaskCanceledException)
                {
                    this.Set(record, r => r.waiting = "WAITING_TO_RETRY");
                }
                catch (Exception e)
                {
                    this.Set(record, r => { r.error = e.Message; r.isDownloading = false; });
                    return;
                }
                try
                {
                    await Task.Delay(retryDelay, token);
                }
                catch (OperationCanceledException)
                {
                    return;
                }
            }
        }

        private void Set(Record record, Action<Record> change)
        {
            lock (this.records)
            {
                change(record);
            }
        }

        public string json()
        {
            lock (this.records)
            {
                return JsonConvert.SerializeObject(new { records = this.records });
            }
        }

        /// <summary>
        /// Stops the transfer, deletes its file and drops the record; an unknown id does nothing.
        /// </summary>
        public void remove(long id)
        {
            Record record;
            lock (this.records)
            {
                record = this.records.Find(r => r.id == id);
                if (record == null)
                {
                    return;
                }
                this.records.Remove(record);
            }
            record.cancel.Cancel();
            record.task.Wait();
            File.Delete(record.file);
        }
    }
}
