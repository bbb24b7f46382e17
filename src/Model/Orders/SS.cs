/*
 * Plain data holders: SS carries numbers, strings, a CT and a list of It records, and none of
 * these types has logic beyond that lazily created list.
 */
using System.Collections.Generic;

namespace Selnotec.Domain.Model.Orders
{
  public class SS
  {
    private List<It> items;

    public int GP { get; set; }

    public decimal M { get; set; }

    public decimal F { get; set; }

    public List<It> Its
    {
      // Creates and keeps an empty list on first read, so Its never returns null; assigning null
      // just makes the next read create a fresh list.
      get { return items ?? (items = new List<It>()); }
      set { items = value; }
    }

    public string P { get; set; }

    public string Su { get; set; }
        
    public CT C { get; set; }
  }

  public class CT
  {
    public string L { get; set; }

    public string M { get; set; }
  }

  public class It
  {
      public long Id { get; set; }

      public string Sku { get; set; }

      public int A { get; set; }

      public decimal P { get; set; }

      public decimal CX { get; set; }

      public decimal D { get; set; }

      public int PS { get; set; }

      public int PE { get; set; }

      public string SId { get; set; }

      public int SN { get; set; }

      public int Prs { get; set; }

      public string Cid { get; set; }

      public string Spe { get; set; }

      public string Pro { get; set; }

      public string CP { get; set; }

      public string SO { get; set; }

      public string SF { get; set; }
  }
}
