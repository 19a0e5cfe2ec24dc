/*
 * Holds a product's data in settable properties, with no checks, so Price and Currency are kept as
 * separate, unlinked values.
 */
using System;

namespace University.Workshop.Model
{
	public class Product
	{
		public long ProductID { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public decimal Price { get; set; }
		public string Currency { get; set; }
		public bool HasImages { get; set; }
		public string Category { get; set; }
		public string Status { get; set; }
		public DateTime PostDate { get; set; }
	}
}
