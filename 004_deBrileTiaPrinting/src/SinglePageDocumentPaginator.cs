/*
 * A XAML paginator that always produces one page, whose DataContext follows this paginator's
 * DataContext property through a one-way binding. Setting DataContext raises RaisePropertyChanged
 * with that property's name, so a page that already exists can pick up the new value without being
 * regenerated.
 */
using de.BrileTia.Printing.Controls;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Data;

namespace de.BrileTia.Printing
{
    public class SinglePageDocumentPaginator<TDataContext, TPageControl> : XAMLDocumentPaginator<TDataContext, TPageControl>
        where TDataContext : INotifyPropertyChanged
        where TPageControl : PageControl
    {        
        public SinglePageDocumentPaginator(Stream documentStream, TDataContext dataContext, DateTime printTime, string documentName) : base(documentStream, printTime, documentName)
        {
            this.DataContext = dataContext;
        }
        private TDataContext _DataContext = default(TDataContext);
        public TDataContext DataContext
        {
            get
            {
                return _DataContext;
            }
            set
            {
                _DataContext = value;
                RaisePropertyChanged(nameof(SinglePageDocumentPaginator<TDataContext, TPageControl>.DataContext));
            }
        }

        /// <summary>
        /// Clears the existing pages first, so repeated calls still leave exactly one page. The
        /// page gets a binding rather than the current value, and AddNewPageControlItem sets that
        /// binding on the page's DataContext.
        /// </summary>
        public override void GeneratePages()
        {
            Pages.Clear();
            var binding = new Binding(nameof(DataContext)) { Mode = BindingMode.OneWay, Source = this };
            AddNewPageControlItem(binding);
        }
        /// <summary>
        /// The clone reuses the same DocumentStream object and DataContext instance instead of
        /// copying them.
        /// </summary>
        protected override LSDocumentPaginator InternalClone() => new SinglePageDocumentPaginator<TDataContext, TPageControl>(this.DocumentStream, this.DataContext, this.PrintDate, this.DocumentName);
    }
}
