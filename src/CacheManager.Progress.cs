/*
 * Decides whether an installation is present and relays download progress events to the owner's
 * dialogService. Each handler object reaches the owner and entry list through a shared
 * ContextState and holds a SemaphoreSlim that its completion handler releases, so code waiting on
 * that gate resumes once a download ends. Progress is shown as scaled bytes for a single download,
 * as a file count across a batch, or as cumulative bytes across a batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net;
using System.Threading;

internal sealed partial class CacheManager
{
    /// <summary>
    /// Returns true when the decoded argument value equals either of two decoded strings, otherwise
    /// when the cache file exists; an exception in either check is ignored and falls through,
    /// ending in false.
    /// </summary>
    public bool ValidateInstallation()
    {
        string contents = string.Empty;
        try
        {
            contents = ArgumentParser.GetArgumentValue(StringDecoder.GetCachedString121());
            if (contents == StringDecoder.GetCachedString123() || contents == StringDecoder.GetCachedString122())
            {
                return true;
            }
        }
        catch
        {
        }
        try
        {
            if (File.Exists(GetCacheFilePath()))
            {
                return true;
            }
        }
        catch
        {
        }
        return false;
    }
    private class ContextState
    {
        public CacheManager Owner;
        public List<DownloadEntry> Entries;
    }
    private class DownloadState
    {
        public object State;
        public double Scale;
        public SemaphoreSlim Gate;
        public ContextState Context;
        public void OnDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
        {
            this.Context.Owner.dialogService.ShowProgress(e.ProgressPercentage, this.State);
            // Scale converts raw byte counts into the unit the format string displays.
            this.Context.Owner.dialogService.ShowProgressText(string.Format(StringDecoder.GetCachedString189(), e.BytesReceived * this.Scale, e.TotalBytesToReceive * this.Scale), this.State);
        }
        public void OnDownloadCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            this.Gate.Release();
        }
    }
    private class BatchDownloadHandler
    {
        public long BaseOffset;
        public long TotalBytes;
        public object Tag;
        public int FileIndex;
        public SemaphoreSlim Gate;
        public ContextState Context;
        public void OnBatchProgress(object sender, DownloadProgressChangedEventArgs e)
        {
            // Progress counts 100 per finished file plus the current file's percent, so the third
            // file at 40% gives 240.
            this.Context.Owner.dialogService.ShowProgress(this.FileIndex * 100 + e.ProgressPercentage, this.Tag);
            // Math.Min keeps the shown file number within the entry count, so FileIndex 3 with 3
            // entries still shows 3 of 3.
            this.Context.Owner.dialogService.ShowProgressText(string.Format(StringDecoder.GetCachedString190(), Math.Min(this.FileIndex + 1, this.Context.Entries.Count), this.Context.Entries.Count), this.Tag);
        }
        public void OnBatchCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            this.Gate.Release();
        }
    }
    private class ByteProgressHandler
    {
        public double Scale;
        public BatchDownloadHandler Parent;
        public void OnByteProgress(object sender, DownloadProgressChangedEventArgs e)
        {
            // Adds this file's bytes to the bytes of earlier files and clamps at TotalBytes; with
            // BaseOffset 500, 250 received and TotalBytes 1000, the text shows 750 of 1000 and the
            // bar 75.
            long received = Math.Min(this.Parent.BaseOffset + e.BytesReceived, this.Parent.TotalBytes);
            this.Parent.Context.Owner.dialogService.ShowProgressText(string.Format(StringDecoder.GetCachedString189(), received * this.Scale, this.Parent.TotalBytes * this.Scale), this.Parent.Tag);
            this.Parent.Context.Owner.dialogService.ShowProgress((int)Math.Round((double)received / this.Parent.TotalBytes * 100.0), this.Parent.Tag);
        }
    }
}
