using System.Collections.Generic;

namespace ConfigurationWizard
{
    /// <summary>
    /// The wizard's pages in the order they were added. The first page added is shown at once; GoNext
    /// and GoBack pass over the pages marked as skipped, show the page they reach and call its pageLoad.
    /// </summary>
    public class WizardPageChain
    {
        private List<BasePage> pages = new List<BasePage>();
        private List<WizardPageType> skippedPages = new List<WizardPageType>();
        private int currentPage;

        public WizardPageChain(ConfigurationWizBase wizard)
        {
        }

        public void Add(BasePage page)
        {
            pages.Add(page);
            page.Visible = (pages.Count == 1);
            if (pages.Count == 1)
            {
                page.pageLoad();
            }
        }

        public BasePage GetCurrentPage()
        {
            return pages[currentPage];
        }

        /// <summary>
        /// Returns false, and stays where it is, when no page is left after the current one.
        /// </summary>
        public bool GoNext()
        {
            return MoveTo(FindPage(currentPage + 1, 1));
        }

        public void GoBack()
        {
            MoveTo(FindPage(currentPage - 1, -1));
        }

        public void PageToBeSkipped(WizardPageType pageType)
        {
            skippedPages.Add(pageType);
        }

        public bool isPreviousPageSkipped()
        {
            return currentPage > 0 && skippedPages.Contains(pages[currentPage - 1].pageType);
        }

        private int FindPage(int index, int step)
        {
            while (index >= 0 && index < pages.Count && skippedPages.Contains(pages[index].pageType))
            {
                index += step;
            }
            return index;
        }

        private bool MoveTo(int index)
        {
            if (index < 0 || index >= pages.Count)
                return false;

            pages[currentPage].Visible = false;
            currentPage = index;
            pages[currentPage].Visible = true;
            pages[currentPage].pageLoad();
            return true;
        }
    }
}
