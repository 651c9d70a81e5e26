/*
 * Plain data holder for a file's name, size in bytes and last UTC write time.
 */
namespace norririo.asynccomm
{
public class FileExists
{
public string FileName { get; set; }
public long FileSize { get; set; }
public System.DateTime LastWriteTimeUtc { get; set; }
}}
