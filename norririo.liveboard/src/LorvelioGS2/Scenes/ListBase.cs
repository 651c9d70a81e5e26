/*
 * Base for paged list scenes. Draw takes a list, shows up to eight entries and keeps the rest;
 * DrawNext shows the next eight. OnInitialize writes header, footer and line positions sized to
 * the current page, and OnShow fills each line through FillAndCopyLine, which subclasses override.
 * When DirectlyPreviewNextListPage is set, the next page is drawn right after a page is shown.
 */
using System;
using System.Collections.Generic;

using norririo.competition;

using BRARETEC.WelleNo;

namespace norririo.liveboard.LorvelioGS2.Scenes
{
    public abstract class ListBase : Scene
    {
        public TvBehaviour Behaviour;
        private List<object> _list;
        private List<object> _listToShow;
        private int lastIndex;
        /// <summary>
        /// Page size used by both Draw and DrawNext.
        /// </summary>
        private int MaxEntries = 8;

        protected ListBase(GStudio gstudio, TvBehaviour behaviour, string filename, string set) : base(gstudio, filename, set, "insert.in", "insert.out", "change.in", "change.out")
        {
            Behaviour = behaviour;
        }

        public Competition Competition { get; protected set; }

        public bool HasNextPage { get; protected set; }

        public override void OnInitialize(Title title)
        {
            SetHeader(title);
            SetFooter(title);
            // Action names take the page's line count as a suffix; for example, 5 lines gives
            // "set_lines_position5".
            title.CallSceneAction("set_lines_position" + _listToShow.Count);
            base.OnInitialize(title);
        }

        public override void OnShow(Title title)
        {
            // Lines are numbered from 1 when passed to FillAndCopyLine.
            for (int i = 0; i < _listToShow.Count; i++)
            {
                FillAndCopyLine(title, i + 1, _listToShow[i]);
            }
            title.CallSceneAction("set_lines_visible" + _listToShow.Count);
            title.CallSceneAction("set_footerposition" + _listToShow.Count);
            base.OnShow(title);
        }


        /// <summary>
        /// The caller's list is consumed, because shown entries are removed from it. Example with
        /// 19 entries: Draw shows 8 and returns true with 11 left; DrawNext shows 8 and returns
        /// true with 3 left; the next DrawNext shows 3 and returns false.
        /// </summary>
        public virtual bool Draw(List<object> list)
        {
            _list = list;
            _listToShow = new List<object>();
            lastIndex = 0;

            for (int i = 0; i < Math.Min(MaxEntries, _list.Count); i++)
            {
                object obj = _list[i];
                _listToShow.Add(obj);
                lastIndex = i;
            }

            foreach (object obj in _listToShow)
            {
                _list.Remove(obj);
            }

            base.Draw();
            
            HasNextPage = _list.Count > 0;
            return HasNextPage;
        }

        public bool DrawNext()
        {
            // Returns false without drawing while the scene is in the Empty state.
            if (State == SceneState.Empty)
                return false;

            _listToShow = new List<object>();

            for (int i = 0; i < Math.Min(MaxEntries, _list.Count); i++)
            {
                object obj = _list[i];
                _listToShow.Add(obj);
                lastIndex = i;
            }

            foreach (object obj in _listToShow)
            {
                _list.Remove(obj);
            }

            base.Draw();
            
            HasNextPage = _list.Count > 0;
            return HasNextPage;
        }

        public virtual void FillAndCopyLine(Title title, int lineNr, object listEntry)
        {
        }

        public virtual void SetHeader(Title title)
        {
        }

        public virtual void SetFooter(Title title)
        {
            // The footer is the competition's web contact; a null Competition writes null text.
            string footer = Competition?.Contact_Web;
            title.SetText("text_footer", footer);
        }

        public virtual void SetValueWidth(Title title, Event evt)
        {
            LorvelioHelper.SetValueWidth(title, evt);
        }

        protected override void OnAfterShow()
        {
            // Draws the following page as soon as this one is shown, when the behaviour asks for
            // direct preview.
            if (Behaviour.DirectlyPreviewNextListPage && HasNextPage)
            {
                DrawNext();
            }
            
            base.OnAfterShow();
        }

        protected override void OnAfterHide()
        {
            // Reset so a later show does not page on through a stale remaining list.
            HasNextPage = false;
            base.OnAfterHide();
        }
    }
}
