/*
 * Describes one photo-finish image file for binding: path, name, last write time, size and loaded
 * bitmap, each set through SetProperty so changes are announced. UpdateFullPath first clears every
 * property, so an empty or whitespace path leaves all of them null. For an existing file, path and
 * name are set at once. The remaining values are filled on a thread-pool task, so they arrive
 * later and their change notifications come from that background thread.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;
using System.Threading.Tasks;
using BRARETEC;
using BRARETEC.Drawing;

namespace norririo.competition.ExternalDevices.Fotofinish {
   public class PhotoFinishImage : SimpleBindableBase {
      private string _fileName;
      private DateTime? _lastChange;
      private double? _sizeInMb;
      private string _fullPath;
      private FileInfo _fileInfo;

      private BitmapImage _bitmapImage;
      public string FileName {
         get => _fileName;
         protected set => SetProperty(ref _fileName, value);
      }

      public DateTime? LastChange {
         get => _lastChange;
         protected set => SetProperty(ref _lastChange, value);
      }

      public double? SizeInMB {
         get => _sizeInMb;
         protected set => SetProperty(ref _sizeInMb, value);
      }

      public string FullPath {
         get => _fullPath;
         protected set => SetProperty(ref _fullPath, value);
      }

      public FileInfo FileInfo {
         get => _fileInfo;
         protected set => SetProperty(ref _fileInfo, value);
      }

      public BitmapImage BitmapImage {
         get => _bitmapImage;
         protected set => SetProperty(ref _bitmapImage, value);
      }

      /// <summary>
      /// All properties have protected setters; outside a subclass the only way to change them is
      /// UpdateFullPath.
      /// </summary>
      public PhotoFinishImage(string fullPath) {
         UpdateFullPath(fullPath);

      }
      public void UpdateFullPath(string fullPath) {
         LastChange = null;
         SizeInMB = null;
         FileInfo= null;
         BitmapImage = null;
         FullPath = null;
         FileName = null;

         if (string.IsNullOrWhiteSpace(fullPath))
            return;

         FullPath = fullPath;
         FileName = Path.GetFileName(fullPath);
         if (FullPath.FileExists()) {
            // The task is not awaited, so UpdateFullPath returns before loading; LastChange,
            // FileInfo, SizeInMB and BitmapImage are set in that order inside it.
            Task.Run(() => {
               LastChange = File.GetLastWriteTime(FullPath);
               FileInfo = new FileInfo(FullPath);
               // Derived from the file's byte length through BytesToMB, so it needs FileInfo
               // assigned on the line before.
               SizeInMB = FileInfo.Length.BytesToMB();
               var img = FullPath.LoadImage();
               BitmapImage = img;
            });
            
         }
      }
   }
}
