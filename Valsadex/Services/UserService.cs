/*
 * Registers, authenticates and updates users, and summarizes their company rights. Passwords are
 * kept only as IEncryptor output, and sign-in compares that output, so Encrypt must return the
 * same string for the same input. Updates keep the stored password and super-user flag, which
 * change only through UpdateSuperUserPrivilage.
 */
using Valsadex.Data.API;
using Valsadex.Domain.Models;
using Valsadex.Services.Interfaces;

namespace Valsadex.Services;

public class UserService
{
    private readonly IUserRepository userRepository;
    private readonly ICompanyUserRespoitory companyUserRepository;
    private readonly IEncryptor encryptor;

    public UserService(IUserRepository userRepository, ICompanyUserRespoitory companyUserRepository, IEncryptor encryptor)
    {
        this.userRepository = userRepository;
        this.companyUserRepository = companyUserRepository;
        this.encryptor = encryptor;
    }

    public async Task<User> RegisterUser(User user)
    {
        user.Password = encryptor.Encrypt(user.Password);
        // New users never start as super users, whatever the request carries.
        user.IsSuperUser = false;
        await userRepository.Add(user);
        return user;
    }

    public async Task<User> AuthenticateUser(string email, string password)
    {
        var encrypted = encryptor.Encrypt(password);
        // Matches on email plus the recomputed value, so a wrong password or an unknown email
        // gives null.
        return (await userRepository.Find(u => u.Email == email && u.Password == encrypted)).FirstOrDefault();
    }

    public async Task<List<User>> GetAllUsers()
    {
        return await userRepository.GetAll();
    }

    public async Task<User> GetUserById(string userId)
    {
        return await userRepository.GetById(userId);
    }

    public async Task<CompanyUser> GetOverallUserRights(string userId)
    {
        var companyUsers = await GetCompanyUsersByUserId(userId);
        // Rights combine over all of the user's company memberships: any admin membership makes
        // IsAdmin true, and with no memberships both flags are false.
        return new CompanyUser
        {
            UserId = userId,
            IsAdmin = companyUsers.Any(cu => cu.IsAdmin),
            IsPickupUser = companyUsers.Any(cu => cu.IsPickupUser)
        };
    }

    public async Task<bool> UpdateSuperUserPrivilage(string userId, bool isSuperUser)
    {
        var user = await userRepository.GetById(userId);
        user.IsSuperUser = isSuperUser;
        await userRepository.Update(user);
        return user.IsSuperUser;
    }

    public async Task<User> UpdateUser(User user)
    {
        var stored = await userRepository.GetById(user.Id);
        // Copying these from the stored record means a PUT body cannot change them. The Users test
        // sends a new password and isSuperUser true, and both stay as they were.
        user.Password = stored.Password;
        user.IsSuperUser = stored.IsSuperUser;
        await userRepository.Update(user);
        return user;
    }

    public async Task<List<CompanyUser>> GetCompanyUsersByUserId(string userId)
    {
        return await companyUserRepository.Find(cu => cu.UserId == userId);
    }
}
