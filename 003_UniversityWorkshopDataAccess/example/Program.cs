/*
 * Calls ProductDal and UserDal one after another and writes each result to the console. The User
 * object built here is reused for the later update, so its Id, State, Password and personal fields
 * stay as they were when it was inserted, and only its contact fields change.
 */
using System;
using University.Workshop.DataAccess;
using University.Workshop.Model;

namespace University.Workshop.Example
{
	/// <summary>
	/// Inserts a product and a user, checks a login, reads the user back by email and updates its contact information.
	/// </summary>
	public static class Program
	{
		public static void Main()
		{
			// The initializer leaves ProductID at 0, so the id printed next comes from the Product
			// that InsertProduct returns.
			Product product = ProductDal.InsertProduct(new Product { Name = "Desk lamp", Description = "LED, 40 cm", Price = 24.50m, Currency = "BOB", HasImages = false, Category = "Home", Status = "New", PostDate = DateTime.Now });
			Console.WriteLine("Product inserted: id {0}, {1}", product.ProductID, product.Name);

			// The User constructor creates PersonalInformation and ContactInformation, so their
			// fields can be set here directly.
			User user = new User();
			user.State = States.Active;
			user.Password = "s3cret";
			user.PersonalInformation.FirstName = "Ana";
			user.PersonalInformation.LastName = "Rojas";
			user.PersonalInformation.Gender = 'F';
			user.PersonalInformation.Birthday = new DateTime(1990, 5, 17);
			user.ContactInformation.Email = "ana@example.org";
			user.ContactInformation.Phone = 4221133;
			user.ContactInformation.MovilePhone = 70712345;
			user.ContactInformation.Department = "Cochabamba";
			user.ContactInformation.City = "Quillacollo";
			UserDal.InsertUser(user);
			Console.WriteLine("User inserted: id {0}, {1}", user.Id, user.ContactInformation.Email);

			// A non-null result counts as an accepted login; the second call uses the same email
			// with a wrong password so that both outcomes are shown.
			Console.WriteLine("Login with the right password: {0}", UserDal.UserExists("ana@example.org", "s3cret") != null ? "accepted" : "refused");
			Console.WriteLine("Login with a wrong password: {0}", UserDal.UserExists("ana@example.org", "wrong") != null ? "accepted" : "refused");

			// The user is printed before and after the update, so the two lines show whether the
			// new phones, department and city were stored.
			Print(UserDal.GetUserByEmail("ana@example.org"));
			user.ContactInformation.Phone = 4445566;
			user.ContactInformation.MovilePhone = 79954321;
			user.ContactInformation.Department = "La Paz";
			user.ContactInformation.City = "El Alto";
			UserDal.updateUserInformation(user);
			Console.WriteLine("Contact information updated");
			Print(UserDal.GetUserByEmail("ana@example.org"));
		}

		private static void Print(User user)
		{
			// City is printed before Department, the reverse of the order in which they are set
			// above.
			Console.WriteLine("User {0} ({1}): {2} {3}, {4}, born {5:yyyy-MM-dd}, phone {6}, mobile {7}, {8}, {9}",
				user.Id, user.State, user.PersonalInformation.FirstName, user.PersonalInformation.LastName, user.PersonalInformation.Gender,
				user.PersonalInformation.Birthday, user.ContactInformation.Phone, user.ContactInformation.MovilePhone,
				user.ContactInformation.City, user.ContactInformation.Department);
		}
	}
}
