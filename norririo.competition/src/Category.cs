/*
 * Names a category that groups classes within a serie and a competition, stored in the Categories
 * table. The serie constructor registers the category in the serie's list; the competition link is
 * added only when UpdateNavigation runs, which also re-adds it to the serie. Classes starts empty
 * and is filled from the class side, where Class.CategoryString adds each class.
 */
namespace norririo.competition
{
    using System;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Collections.Generic;
    using resources;

    [Serializable]
    [Table("Categories")]
    public class Category : EntityBase
    {
        #region ctor

        public Category() : this(null)
        {
        }

        public Category(Serie serie)
        {
            this.Serie = serie;
            if (this.Serie != null)
            {
                this.Serie.Categories.AddIfNotExists(this);
            }
            this.Name = "";
            // This list must exist before any class links itself, since Class.CategoryString adds
            // to it and removes from it directly.
            this.Classes = new ObservableList<Class>();
        }
        #endregion ctor

        public override bool DeleteNavigations()
        {
            this.Serie?.Categories.Remove(this);
            this.Serie = null;
            this.Competition?.Categories.Remove(this);
            this.Competition = null;
            return true;
        }

        public override void UpdateNavigation()
        {
            this.Serie?.Categories.AddIfNotExists(this);
            this.Competition?.Categories.AddIfNotExists(this);
        }

        public int Id { get; set; }

        public virtual ObservableList<Class> Classes { get; set; }

        public Competition Competition { get; set; }

        public string Name { get { return this._name; } set { this.SetProperty(ref this._name, value); } }
        private string _name;

        public virtual Serie Serie { get; set; }
    }
}
