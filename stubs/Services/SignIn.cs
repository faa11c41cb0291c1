// Stand-in for the sign-in SDK: one guest user whose id is generated once and kept in <persistentDataPath>/user.json.
using System;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Services
{
	public record SignInUser(string Id, string Name);

	public static class SignIn
	{
		static string FilePath => Path.Combine(Application.persistentDataPath, "user.json");

		public static SignInUser CurrentUser
		{
			get
			{
				if (File.Exists(FilePath)) return JsonSerializer.Deserialize<SignInUser>(File.ReadAllText(FilePath));
				var user = new SignInUser(Guid.NewGuid().ToString("N").Substring(0, 12), "Guest");
				Directory.CreateDirectory(Application.persistentDataPath);
				File.WriteAllText(FilePath, JsonSerializer.Serialize(user));
				return user;
			}
		}
	}
}
