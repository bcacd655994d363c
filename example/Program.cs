/*
 * Runs a small web app that validates JWT bearer tokens against a random key created at startup,
 * prints one token signed with that key, and serves /me under JwtAuthorize, answering with an
 * AuthorizeResult built from the caller's name claim.
 */
#:sdk Microsoft.NET.Sdk.Web
#:package Microsoft.AspNetCore.Authentication.JwtBearer@10.0.15
#:project ../src
#:property PublishAot=false
using System.Security.Claims;
using System.Security.Cryptography;
using LORDELIX.Permissions.Authorization;
using LORDELIX.Permissions.Authorization.Policies;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Mvc;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;

// The key changes on every run, so a token printed by an earlier run fails signature validation.
var key = new SymmetricSecurityKey(RandomNumberGenerator.GetBytes(32));
var builder = WebApplication.CreateBuilder(args);
builder.Services.AddControllers();
// Issuer and audience checks are off because the token printed below sets neither.
builder.Services.AddAuthentication(opt => opt.DefaultScheme = JwtBearerDefaults.AuthenticationScheme)
    .AddJwtBearer(opt => opt.TokenValidationParameters = new TokenValidationParameters
    {
        IssuerSigningKey = key,
        ValidateIssuer = false,
        ValidateAudience = false,
    });
var app = builder.Build();
app.MapControllers();
// This token carries the name claim "demo", which /me reads back from User.
Console.WriteLine(new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
{
    Subject = new ClaimsIdentity([new Claim("name", "demo")]),
    SigningCredentials = new SigningCredentials(key, SecurityAlgorithms.HmacSha256),
}));
app.Run();

[JwtAuthorize]
public class MeController : ControllerBase
{
    [HttpGet("/me")]
    public IActionResult Get() => new AuthorizeResult(200, "OK", User.FindFirst("name")?.Value);
}
