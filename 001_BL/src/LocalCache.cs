/*
 * Gives a source a local file path, downloading it into the cache directory unless it is already
 * downloaded, blank, or an unauthenticated local file without change checking. With change
 * checking, the download is compared byte-for-byte with the source's previous cached file: an
 * identical copy is deleted and FileNotModifiedException thrown, while a changed one replaces it
 * on the source. Dispose deletes only plain downloads.
 */
using DTO;
using DTO.Enums;
using SyriVik;
using Cylerio.CommonLibrary.Extensions;
using Cylerio.CommonLibrary.Logging;
using System;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using System.Linq;

namespace BL
{
  internal class LocalCache : IDisposable
  {
    private readonly string _cachedFileName;
    private readonly bool _fileIsCached;

    public string CachedFileName => _cachedFileName;

    public LocalCache(string sourcePath, int id, DTO.Source source, CancellationToken token, bool checkSourceTimestamp)
    {
      Logger.LogInformation("SourcePath: " + sourcePath);
      Authentication auth = source.DtoAuthentication;
      if (source.IsDownloaded || sourcePath.IsNullOrBlanc() || (new Uri(sourcePath).Scheme == Uri.UriSchemeFile && !auth.AuthenticationEnabled && !checkSourceTimestamp))
      {
        Logger.LogInformation("Do not cache");
        _cachedFileName = sourcePath;
        _fileIsCached = false;
        return;
      }
      // For id 255 the name begins "np$FF-" and ends in a new GUID, so repeated loads of one
      // source never share a file.
      var prefix = "np$" + id.ToString("X") + "-";
      _cachedFileName = Path.Combine(MainConfiguration.GetByKeyAsEnum(MainConfigKey.CacheDirectory).Value, prefix + Guid.NewGuid());
      if (_cachedFileName != Common.DownloadSource(sourcePath, id, _cachedFileName, Common.DownloadMode.Target, source, token, checkSourceTimestamp))
      {
        // A cancelled download surfaces as cancellation rather than the generic failure below.
        token.ThrowIfCancellationRequested();
        throw new ApplicationException("Could not create cachefile: " + _cachedFileName);
      }
      if (checkSourceTimestamp)
      {
        if (File.Exists(source.CachedFileName))
        {
          // Comparing lengths first skips reading both files when their sizes differ.
          if (new FileInfo(source.CachedFileName).Length == new FileInfo(_cachedFileName).Length
              && File.ReadAllBytes(source.CachedFileName).SequenceEqual(File.ReadAllBytes(_cachedFileName)))
          {
            File.Delete(_cachedFileName);
            throw new FileNotModifiedException("File has not changed");
          }
          File.Delete(source.CachedFileName);
          source.CachedFileName = _cachedFileName;
          return;
        }
        // _fileIsCached stays false here, so Dispose keeps the file now held by
        // source.CachedFileName.
        source.CachedFileName = _cachedFileName;
        return;
      }
      _fileIsCached = true;
    }

    void IDisposable.Dispose()
    {
      if (_fileIsCached)
      {
        File.Delete(_cachedFileName);
      }
    }
  }
}
