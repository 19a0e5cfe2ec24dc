using System;
using University.Workshop.DataAccess;
using University.Workshop.Model;
using University.Workshop.Model.Exceptions;
using Xunit;

namespace DataAccess.Tests
{
	public class DalTests
	{
		private static User Insert(string email)
		{
			User user = new User { State = States.Active, Password = "pw" };
			user.PersonalInformation.FirstName = "Ana";
			user.PersonalInformation.LastName = "Rojas";
			user.PersonalInformation.Gender = 'F';
			user.PersonalInformation.Birthday = new DateTime(1990, 5, 17);
			user.ContactInformation.Email = email;
			user.ContactInformation.Phone = 4221133;
			user.ContactInformation.MovilePhone = 70712345;
			user.ContactInformation.Department = "Cochabamba";
			user.ContactInformation.City = "Quillacollo";
			return UserDal.InsertUser(user);
		}

		[Fact]
		public void InsertProduct()
		{
			Product product = new Product { Name = "Lamp", Description = "LED", Price = 24.5m, Currency = "BOB", Category = "Home", Status = "New", PostDate = DateTime.Now };
			long first = ProductDal.InsertProduct(product).ProductID;
			Assert.Equal(first + 1, ProductDal.InsertProduct(product).ProductID);
		}

		[Fact]
		public void InsertUser()
		{
			long first = Insert("insert1@test").Id;
			Assert.Equal(first + 1, Insert("insert2@test").Id);
		}

		[Fact]
		public void UserExists()
		{
			Insert("exists@test");
			Assert.Equal("Ana", UserDal.UserExists("exists@test", "pw").PersonalInformation.FirstName);
			Assert.Null(UserDal.UserExists("exists@test", "wrong"));
		}

		[Fact]
		public void PasswordHashIsSalted()
		{
			Insert("salt1@test");
			Insert("salt2@test");
			string first = UserDal.UserExists("salt1@test", "pw").Password;
			Assert.NotEqual("pw".GetHashCode().ToString(), first);
			Assert.NotEqual(first, UserDal.UserExists("salt2@test", "pw").Password);
		}

		[Fact]
		public void GetUserByEmail()
		{
			long id = Insert("get@test").Id;
			User user = UserDal.GetUserByEmail("get@test");
			Assert.Equal(id, user.Id);
			Assert.Equal(States.Active, user.State);
			Assert.Equal('F', user.PersonalInformation.Gender);
			Assert.Equal(new DateTime(1990, 5, 17), user.PersonalInformation.Birthday);
			Assert.Equal(70712345, user.ContactInformation.MovilePhone);
			Assert.Null(UserDal.GetUserByEmail("nobody@test"));
		}

		[Fact]
		public void UpdateUserInformation()
		{
			User user = Insert("update@test");
			user.ContactInformation.Phone = 4445566;
			user.ContactInformation.City = "El Alto";
			UserDal.updateUserInformation(user);
			User read = UserDal.GetUserByEmail("update@test");
			Assert.Equal(4445566, read.ContactInformation.Phone);
			Assert.Equal("El Alto", read.ContactInformation.City);
			user.ContactInformation.Email = "nobody@test";
			Assert.Throws<DataAccessException>(() => UserDal.updateUserInformation(user));
		}
	}
}
