/*
 * A user model split into personal and contact parts. The constructor creates both parts, so a new
 * User has neither part null unless a caller later sets one to null.
 */
using System;

namespace University.Workshop.Model
{
	public class User
	{
		public User()
		{
			PersonalInformation = new PersonalInformation();
			ContactInformation = new ContactInformation();
		}

		public long Id { get; set; }
		public States State { get; set; }
		public string Password { get; set; }
		public PersonalInformation PersonalInformation { get; set; }
		public ContactInformation ContactInformation { get; set; }
	}

	public class PersonalInformation
	{
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public char Gender { get; set; }
		public DateTime Birthday { get; set; }
	}

	public class ContactInformation
	{
		public string Email { get; set; }
		public int Phone { get; set; }
		public int MovilePhone { get; set; }
		public string Department { get; set; }
		public string City { get; set; }
	}

	/// <summary>
	/// Inactive is the first member, so it is the value of State on a new User until it is set.
	/// </summary>
	public enum States
	{
		Inactive,
		Active
	}
}
