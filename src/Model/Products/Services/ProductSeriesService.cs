using System.Collections.Generic;
using Selnotec.Domain.Repository.Products;

namespace Selnotec.Domain.Model.Products.Services
{
	/// <summary>
	/// Domain service for product series; storage, lookups and the duplicate check all go through
	/// the injected repository.
	/// </summary>
	public class ProductSeriesService : Service.IProductSeriesService
	{
		private readonly IProductSeriesRepos repos;
		public ProductSeriesService(IProductSeriesRepos repos)
		{
			this.repos = repos;
		}

	    /// <summary>
	    /// Returns true and adds nothing when a series with the same name already exists in the
	    /// same category, so the same name may appear under different categories.
	    /// </summary>
	    public bool Create(ProductSeries model, string recorder)
	    {
	        // Reads model.Category.Id, so the model must carry a category before Create is called.
	        if (repos.IsExists(model.Name, model.Category.Id))
	        {
	            return true;
	        }
	        else
	        {
	            repos.Add(model, recorder);
	            return false;
	        }
	    }

	    public void Update(ProductSeries model)
	    {
	        repos.Update(model);
	    }

        public IList<ProductSeries> GetByCategory(int categoryId, bool showAll)
	    {
	        return repos.GetByCategory(categoryId, showAll);
	    }

        public void GetColorsAndSizes(int serialId, out int[] colors, out int[] sizes, out string[] productCodes)
        {
            repos.GetColorsAndSizes(serialId, out colors, out sizes, out productCodes);
        }

        public Product GetCommonProductInfo(int serialId)
        {
            return repos.GetCommonProductInfo(serialId);
        }

        public void ModifyCategory(ProductSeries productSerial, int newCategoryId)
        {
            repos.ModifyCategory(productSerial, newCategoryId);
        }
	}
}
