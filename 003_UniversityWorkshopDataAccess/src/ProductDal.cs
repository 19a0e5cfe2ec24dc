/*
 * Writes a Product as a new row of the PRODUCT table and returns it with the identity the database
 * assigned. InsertProduct binds each product field to a named parameter, runs the insert and then
 * reads @@Identity on the same open connection. A SqlException or an insert touching zero rows
 * becomes a DataAccessException.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using University.Workshop.Model;
using University.Workshop.Model.Exceptions;

namespace University.Workshop.DataAccess
{
	public static class ProductDal
	{
		private const string ConnectionString = @"Data Source=.\sqlexpress; Initial Catalog=Test; Integrated Security=true";

		//INSERT A PRODUCT
		public static Product InsertProduct(Product product){
			SqlConnection dbcon = new SqlConnection(ConnectionString);
			SqlCommand cmd = dbcon.CreateCommand();

			cmd.CommandText = "INSERT INTO PRODUCT(Name,Description,Price,Currency,Images,Category,Status,PostDate) VALUES(@ProductName,@Description,@Price,@Currency,@hasImages,@Category,@Status,@PostDate)";
			cmd.Parameters.AddWithValue("ProductName", product.Name);
			cmd.Parameters.AddWithValue("Description", product.Description);
			cmd.Parameters.AddWithValue("Price", product.Price);
			cmd.Parameters.AddWithValue("Currency", product.Currency);
			cmd.Parameters.AddWithValue("hasImages", product.HasImages);
			cmd.Parameters.AddWithValue("Category", product.Category);
			cmd.Parameters.AddWithValue("Status", product.Status);
			cmd.Parameters.AddWithValue("PostDate", product.PostDate);
			// @@Identity is scoped to the connection, so this command has to come from dbcon and
			// run after the insert while that connection is still open.
			SqlCommand getIdCmd = dbcon.CreateCommand();
			getIdCmd.CommandText = "SELECT @@Identity";

			try{
				dbcon.Open();
				int rowsAffected = cmd.ExecuteNonQuery();

				bool isInserted = rowsAffected > 0;
				if(!isInserted){
					throw new DataAccessException("Error inserting a product");
				}

				product.ProductID = Convert.ToInt64(getIdCmd.ExecuteScalar());

			}catch (SqlException e){

				throw new DataAccessException("Error inserting a product", e);

			}finally{

				// Runs after success and after every throw, so the connection opened above is
				// closed whichever way the method leaves.
				if(dbcon != null && dbcon.State == ConnectionState.Open){
					dbcon.Close();
				}

			}

			return product;
			
		}

	}
}
