/*
 * Produces a single page from the XAML stream. The page's DataContext is bound one-way to this
 * paginator's DataContext property, so replacing the property's value is reflected on the existing
 * page without regenerating it.
 */
using System;
using de.BrileTia.Printing;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using de.BrileTia.Core.Collection;
using de.BrileTia.Printing.Controls;

namespace de.BrileTia.Printing
{
    public class SinglePageDocumentPaginator<TDataContext, TPageControl> : XAMLDocumentPaginator<TDataContext, TPageControl> where TDataContext : INotifyPropertyChanged where TPageControl : XAMLPage
    {
        public SinglePageDocumentPaginator(Stream documentStream, TDataContext dataContext, DateTime printTime, string documentName)
           : base(documentStream, printTime, documentName)
        {
            DataContext = dataContext;
        }

        /// <summary>
        /// Backing field for DataContext. The page never reads it directly; it goes through the
        /// binding created in GeneratePages.
        /// </summary>
        private TDataContext _DataContext;
        public TDataContext DataContext
        {
            get { return _DataContext; }
            set
            {
                _DataContext = value;
                // Notifies under the property's own name, which is the path the page's binding
                // watches.
                RaisePropertyChanged(nameof(DataContext));
            }
        }

        public override void GeneratePages()
        {
            // Clearing first means repeated calls still leave exactly one page.
            Pages.Clear();

            // Binding to this object, instead of assigning the value, keeps the page tied to
            // whatever DataContext holds later.
            var binding = new Binding()
            {
                Mode = BindingMode.OneWay,
                Path = new PropertyPath(nameof(DataContext)),
                Source = this
            };
            this.AddNewPageControlItem(binding);
        }

        protected override LSDocumentPaginator InternalClone()
        {
            // The clone receives the same Stream object rather than a copy of its content.
            return new SinglePageDocumentPaginator<TDataContext, TPageControl>(DocumentStream, DataContext, PrintDate, DocumentName);
        }
    }
}
