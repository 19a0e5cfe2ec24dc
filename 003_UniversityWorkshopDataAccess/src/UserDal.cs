using System;
using System.Data;
using System.Data.SqlClient;
using University.Workshop.Model;
using University.Workshop.Model.Exceptions;

namespace University.Workshop.DataAccess {
    public static class UserDal {
		public const string ConnString = @"Data Source=.\sqlexpress; Initial Catalog=LQSdataBase; Integrated Security=true";
        
        public static User InsertUser(User user) {
			
			SqlConnection dbcon = new SqlConnection(ConnString);
			SqlCommand cmd = dbcon.CreateCommand();
			cmd.CommandText = "INSERT INTO [USER](State, PasswordHash, FirstName, LastName, Gender, Birthday, Email, Phone, MovilePhone, Department, City) VALUES(@state, @passwordHash, @firstName, @lastName, @gender, @birthday, @email, @phone, @movilephone, @department, @city)";
			cmd.Parameters.AddWithValue("state", user.State);
			cmd.Parameters.AddWithValue("passwordHash", user.Password.GetHashCode().ToString());
			cmd.Parameters.AddWithValue("firstName", user.PersonalInformation.FirstName);
			cmd.Parameters.AddWithValue("lastName", user.PersonalInformation.LastName);
			cmd.Parameters.AddWithValue("gender", user.PersonalInformation.Gender);
			cmd.Parameters.AddWithValue("birthday", user.PersonalInformation.Birthday);
			cmd.Parameters.AddWithValue("email", user.ContactInformation.Email);
			cmd.Parameters.AddWithValue("phone", user.ContactInformation.Phone);
			cmd.Parameters.AddWithValue("movilePhone", user.ContactInformation.MovilePhone);
			cmd.Parameters.AddWithValue("department", user.ContactInformation.Department);
			cmd.Parameters.AddWithValue("city", user.ContactInformation.City);
			
			SqlCommand getIdCmd = dbcon.CreateCommand();
			getIdCmd.CommandText = "SELECT @@Identity";
			
			try {
				dbcon.Open();
				int rowsAffected = cmd.ExecuteNonQuery();
				
				bool isInserted = rowsAffected > 0;
				if(!isInserted) {
					throw new DataAccessException("Error inserting a user");
				}
				
				user.Id = Convert.ToInt64(getIdCmd.ExecuteScalar());
				return user;
			} catch ( SqlException e ) {
				throw new DataAccessException("Error inserting a user", e );
			} finally {
				if( dbcon != null && dbcon.State == ConnectionState.Open ) {
					dbcon.Close();
				}
			}
		}
		
		public static User UserExists(string email,string password){
		
				SqlConnection dbcon = new SqlConnection(ConnString);
				SqlCommand cmd = dbcon.CreateCommand();
				cmd.CommandText = "SELECT * FROM [USER] Where Email=@Email and PasswordHash=@Password";
				cmd.Parameters.AddWithValue("Email", email);
				cmd.Parameters.AddWithValue("Password", password.GetHashCode().ToString());	
				
				try
				{
					dbcon.Open();
					SqlDataReader reader = cmd.ExecuteReader();
					
					if(!reader.HasRows) {
						return null;
					}
					
					User user = new User();
					while( reader.Read() ) {
						user.Password = reader["PasswordHash"].ToString();
						user.ContactInformation.Email = reader["Email"].ToString();
						user.PersonalInformation.FirstName = reader["FirstName"].ToString();
					}
					
					return user;
				}
				catch( SqlException e ) 
				{
					throw new DataAccessException("Error getting user", e );
				} 
				finally 
				{
					if( dbcon != null && dbcon.State == ConnectionState.Open )
					{
						dbcon.Close();
					}
				}
				
		}
		
		public static User GetUserByEmail(string email) {
			
			SqlConnection dbcon = new SqlConnection(ConnString);
			SqlCommand cmd = dbcon.CreateCommand();
			cmd.CommandText = "SELECT * FROM [USER] Where Email = @Email";
			cmd.Parameters.AddWithValue("Email", email);
			
			try {
				dbcon.Open();
				SqlDataReader reader = cmd.ExecuteReader();
				
				if(!reader.HasRows) {
					return null;
				}
					
				User user = new User();
				while( reader.Read() ) 
				{
					user.Id = Int64.Parse(reader["UserID"].ToString());
					user.State = (States)Int32.Parse(reader["State"].ToString());
					user.PersonalInformation.FirstName = reader["FirstName"].ToString();
					user.PersonalInformation.LastName = reader["LastName"].ToString();
					user.PersonalInformation.Gender = reader["Gender"].ToString()[0];
					user.PersonalInformation.Birthday = (DateTime)reader["Birthday"];
					user.ContactInformation.Email = reader["Email"].ToString();
					user.ContactInformation.Phone = Int32.Parse(reader["Phone"].ToString());
					user.ContactInformation.MovilePhone = Int32.Parse(reader["MovilePhone"].ToString());
					user.ContactInformation.Department = reader["Department"].ToString();
					user.ContactInformation.City = reader["City"].ToString();
				}
					
				return user;
				
			} catch( SqlException e ) {
				throw new DataAccessException("Error getting a user", e );
			} finally {
				if( dbcon != null && dbcon.State == ConnectionState.Open ) {
					dbcon.Close();
				}
			}
		}
		
		public static void updateUserInformation(User user)	{
			
			SqlConnection dbcon = new SqlConnection(ConnString);
			SqlCommand updateUserCommand = dbcon.CreateCommand();
			updateUserCommand.CommandText = "UPDATE [User] SET Phone=@phone, MovilePhone=@movilePhone, Department=@department, City=@city WHERE Email=@email";
			updateUserCommand.Parameters.AddWithValue("Phone", user.ContactInformation.Phone);
			updateUserCommand.Parameters.AddWithValue("MovilePhone", user.ContactInformation.MovilePhone);
			updateUserCommand.Parameters.AddWithValue("Department", user.ContactInformation.Department);
			updateUserCommand.Parameters.AddWithValue("City", user.ContactInformation.City);
			updateUserCommand.Parameters.AddWithValue("Email", user.ContactInformation.Email);
			
			try {
				dbcon.Open();
				int rowsAffected = updateUserCommand.ExecuteNonQuery();
				
				bool isInserted = rowsAffected > 0;
				if(!isInserted) {
					throw new DataAccessException("Error update information");
				}
			} catch ( SqlException e ) {
				throw new DataAccessException("Error update information user", e );
			} finally {
				if( dbcon != null && dbcon.State == ConnectionState.Open ) {
					dbcon.Close();
					updateUserCommand.Dispose();
				}
			}
		}

	}
}
