/*
 * Accepts heat groups dragged onto it and shows each one as a ucTecLiveContainer in sp_tecs.
 * Groups whose event type counts as a run are refused. A container's list request is passed on,
 * and a remove request takes the container out of the panel and disposes it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using GongSolutions.Wpf.DragDrop;
using norririo.liveboard;
using norririo.competition;
using norririo.resources.Helper;

namespace norririo.liveboard
{
    public partial class ucTecLiveHandler : IDropTarget
    {
        public ucTecLiveHandler()
        {
            this.InitializeComponent();
        }
        public event Action<HeatGroup> RequestList;

        #region Implementation of IDropTarget

        /// <summary>
        /// Only a HeatGroup of a non-run event gets the insert adorner and the copy effect.
        /// Anything else is marked NotHandled so other handlers can process it.
        /// </summary>
        public void DragOver(IDropInfo dropInfo)
        {
            var hg = dropInfo.Data as HeatGroup;
            if (hg != null &&
                !EventTypeHelper.isRun(hg.Round.Event.Type))
            {
                dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
                dropInfo.Effects = DragDropEffects.Copy;
            }
            else
            {
                dropInfo.DropTargetAdorner = null;
                dropInfo.Effects = DragDropEffects.None;
                dropInfo.NotHandled = true;
            }
        }

        /// <summary>
        /// Repeats the DragOver check, because Drop can still be called with data that was refused
        /// there.
        /// </summary>
        public void Drop(IDropInfo dropInfo)
        {
            var hg = dropInfo.Data as HeatGroup;
            if (hg != null &&
                !EventTypeHelper.isRun(hg.Round.Event.Type))
            {
                AddHeatGroup(hg);
            }
            else
            {
                dropInfo.NotHandled = true;
            }
        }

        /// <summary>
        /// Each drop adds a new container, so dropping the same group twice shows it twice.
        /// </summary>
        private void AddHeatGroup(HeatGroup hg)
        {
            var container = new ucTecLiveContainer(hg);
            container.RemoveRequest += this.Container_RemoveRequest;
            container.RequestList += this.Container_RequestList;
            sp_tecs.Children.Add(container);
        }

        private void Container_RequestList(HeatGroup hg)
        {
            if (hg == null)
                return;

            RequestList?.Invoke(hg);
        }

        /// <summary>
        /// Removing the container before Dispose takes it off screen even though Dispose detaches
        /// only one event.
        /// </summary>
        private void Container_RemoveRequest(ucTecLiveContainer container)
        {
            sp_tecs.Children.Remove(container);
            container.Dispose();
        }
        #endregion
    }
}
