/*
 * Exposes car records over HTTP, passing each request straight to the injected CarService and
 * answering with a 200 response that carries either the service result or the object the client
 * sent. Adding cars and reading one by id carry no [Authorize] attribute. Color queries, updates,
 * deletes and the e-mail action require an authenticated caller.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Valsadex.Domain.Models;
using Valsadex.Services;

namespace TaltaVel.Controllers
{
    [Route("[controller]")]
    [ApiController]
    public class CarsController : Controller
    {
        private CarService carService;
        public CarsController(CarService service)
        {
            carService = service;
        }

        /// <summary>
        /// Both this and the list action are POSTs: this one binds on the base route and the list
        /// one on the /list segment. Each answers with the object it received once the service call
        /// has finished.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> AddNewCar(Car car)
        {
             await carService.Add(car);
             return Ok(car);
        }

        [HttpPost("list")]
        public async Task<IActionResult> Add(List<Car> cars)
        {
             await carService.Add(cars); 
             return Ok(cars);
        }

        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(string id)
        {
            var result = await carService.GetById(id);
             return Ok(result);
        }

        [Authorize]
        [HttpGet]
        public async Task<IActionResult> GetAllByQuery([FromQuery]  string color)
        {
            var cars = await carService.GetAllByColor(color);
             return Ok(cars);
        }

        [Authorize]
        [HttpPut]
        public async Task<IActionResult> Update(Car car)
        {
            await carService.Update(car);
            return Ok(car);
        }

        /// <summary>
        /// The route has no id segment, so [ApiController] binds id from the query string.
        /// </summary>
        [Authorize]
        [HttpDelete]
        public async Task<IActionResult> DeleteById(string id)
        {
            await carService.DeleteById(id);
            return Ok();
        }

        [Authorize]
        [HttpPost]
        [Route("sendemail/{name}/{email}")]
        public async Task<IActionResult> SendEmail(string name, string email)
        {
            carService.SendEmail(name, email);
            return Ok();
        }
    }
}
