/*
 * Stores, finds and updates rows of the [USER] table, keeping passwords only as salted PBKDF2
 * hashes. Each public method opens its own connection, binds parameters, runs one statement and
 * closes the connection in finally, wrapping SqlException in DataAccessException. InsertUser
 * hashes the password and reads back the new identity. UserExists loads rows by email and checks
 * the password with VerifyPassword. GetUserByEmail maps every column onto a User, and
 * updateUserInformation rewrites the contact fields of the row matched by email.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;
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
			// The plain password is never written; each call draws a fresh random salt, so the
			// same password stored twice gives two different hashes.
			cmd.Parameters.AddWithValue("passwordHash", HashPassword(user.Password));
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
				
				// SELECT @@Identity must run on this same connection right after the insert to
				// return the new row's UserID.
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
				cmd.CommandText = "SELECT * FROM [USER] Where Email=@Email";
				cmd.Parameters.AddWithValue("Email", email);
				
				try
				{
					dbcon.Open();
					SqlDataReader reader = cmd.ExecuteReader();
					
					// An unknown email returns null, the same result as a wrong password, so
					// callers cannot tell the two cases apart.
					if(!reader.HasRows) {
						return null;
					}
					
					User user = new User();
					// If several rows share the email, each is checked in turn and the first whose
					// hash does not match makes the whole call return null; otherwise the last
					// row's fields are kept.
					while( reader.Read() ) {
						if(!VerifyPassword(password, reader["PasswordHash"].ToString())) {
							return null;
						}
						// The returned User holds the stored hash in Password, not the password
						// that was passed in.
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
					// Columns are read as strings and parsed; a NULL Phone or MovilePhone becomes
					// an empty string that makes Int32.Parse throw FormatException, and an empty
					// Gender throws on [0], neither of which the catch below handles.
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
			// Only the contact columns change; Email is the lookup key, so the email itself cannot
			// be changed through this method.
			updateUserCommand.CommandText = "UPDATE [User] SET Phone=@phone, MovilePhone=@movilePhone, Department=@department, City=@city WHERE Email=@email";
			updateUserCommand.Parameters.AddWithValue("Phone", user.ContactInformation.Phone);
			updateUserCommand.Parameters.AddWithValue("MovilePhone", user.ContactInformation.MovilePhone);
			updateUserCommand.Parameters.AddWithValue("Department", user.ContactInformation.Department);
			updateUserCommand.Parameters.AddWithValue("City", user.ContactInformation.City);
			updateUserCommand.Parameters.AddWithValue("Email", user.ContactInformation.Email);
			
			try {
				dbcon.Open();
				int rowsAffected = updateUserCommand.ExecuteNonQuery();
				
				bool isUpdated = rowsAffected > 0;
				// Zero rows means no user has that email, reported with the same exception type as
				// a database error.
				if(!isUpdated) {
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

		/// <summary>Salted PBKDF2 (SHA-256) hash of a password: 16 bytes of random salt, then 20 bytes of hash, in Base64.</summary>
		private static string HashPassword(string password) {
			// Uses 10000 iterations of SHA-256; Rfc2898DeriveBytes generates the 16-byte salt
			// itself, which is read back from Salt below.
			using(Rfc2898DeriveBytes pbkdf2 = new Rfc2898DeriveBytes(password, 16, 10000, HashAlgorithmName.SHA256)) {
				// Layout: bytes 0 to 15 hold the salt and bytes 16 to 35 the derived key;
				// VerifyPassword relies on these offsets.
				byte[] hash = new byte[36];
				Buffer.BlockCopy(pbkdf2.Salt, 0, hash, 0, 16);
				Buffer.BlockCopy(pbkdf2.GetBytes(20), 0, hash, 16, 20);
				return Convert.ToBase64String(hash);
			}
		}

		/// <summary>Whether the password gives the hash that HashPassword stored; a hash in another form matches no password.</summary>
		private static bool VerifyPassword(string password, string passwordHash) {
			// 36 bytes encode to 36 / 3 * 4 = 48 Base64 characters, so a string of any other
			// length cannot have come from HashPassword.
			if(passwordHash.Length != 48) {
				return false;
			}
			byte[] hash = Convert.FromBase64String(passwordHash);
			byte[] salt = new byte[16];
			Buffer.BlockCopy(hash, 0, salt, 0, 16);
			// Uses the same salt, iteration count and algorithm as HashPassword, so the right
			// password reproduces the same 20 bytes.
			using(Rfc2898DeriveBytes pbkdf2 = new Rfc2898DeriveBytes(password, salt, 10000, HashAlgorithmName.SHA256)) {
				byte[] expected = pbkdf2.GetBytes(20);
				int difference = 0;
				// ORs the XOR of every byte pair into one value instead of returning at the first
				// mismatch, so the loop always runs all 20 steps; any differing byte leaves
				// difference non-zero.
				for(int i = 0; i < expected.Length; i++) {
					difference |= expected[i] ^ hash[16 + i];
				}
				return difference == 0;
			}
		}

	}
}
