/*
 * Wraps the rest of the request pipeline. A BaseException becomes a 400 whose body is the
 * exception message, and any other exception becomes a 500 with an empty body; both kinds are
 * logged.
 */
using Valsadex.Common.Exceptions;
using Valsadex.Common.Logging;

namespace TaltaVel.Exceptions;

public class ExceptionMiddleware
{
    private readonly RequestDelegate next;

    public ExceptionMiddleware(RequestDelegate next)
    {
        this.next = next;
    }

    public async Task InvokeAsync(HttpContext context)
    {
        try
        {
            await next(context);
        }
        catch (BaseException exception)
        {
            // The logger is resolved per request because it is registered as scoped, while this
            // middleware is built once for the whole app.
            context.RequestServices.GetRequiredService<IPelmeVoLogger<ExceptionMiddleware>>().LogException(exception);
            context.Response.StatusCode = StatusCodes.Status400BadRequest;
            await context.Response.WriteAsync(exception.Message);
        }
        catch (Exception exception)
        {
            context.RequestServices.GetRequiredService<IPelmeVoLogger<ExceptionMiddleware>>().LogException(exception);
            context.Response.StatusCode = StatusCodes.Status500InternalServerError;
        }
    }
}
