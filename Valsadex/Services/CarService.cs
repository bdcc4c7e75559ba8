/*
 * Thin service over the car repository that can also send a greeting email through EmailService.
 * Each data method forwards straight to the matching repository call.
 */
using System.Net;
using Valsadex.Data.API;
using Valsadex.Domain.Models;
using Valsadex.Services.Email;

namespace Valsadex.Services;

public class CarService
{
    private readonly ICarRepository carRepository;
    private readonly EmailService emailService;

    public CarService(ICarRepository carRepository, EmailService emailService)
    {
        this.carRepository = carRepository;
        this.emailService = emailService;
    }

    public async Task Add(Car car)
    {
        await carRepository.Add(car);
    }

    public async Task Add(List<Car> cars)
    {
        await carRepository.Add(cars);
    }

    public async Task<Car> GetById(string id)
    {
        return await carRepository.GetById(id);
    }

    public async Task<List<Car>> GetAllByColor(string color)
    {
        // The colour is matched by exact string equality.
        return await carRepository.Find(c => c.Color == color);
    }

    public async Task Update(Car car)
    {
        await carRepository.Update(car);
    }

    public async Task DeleteById(string id)
    {
        await carRepository.DeleteById(id);
    }

    public async Task SendEmail(string name, string email)
    {
        // The name is HTML-encoded before it is placed in the markup, so "A&B" is sent as
        // "A&amp;B" and displays as text.
        await emailService.SendEmail(email, "Hello", $"<p>Hello {WebUtility.HtmlEncode(name)}!</p>");
    }
}
