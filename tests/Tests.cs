/*
 * Two xunit tests check AuthorizeResult and JwtAuthorizeAttribute. The first runs the result
 * against an in-memory HttpContext and inspects the JSON it writes. The second combines the
 * attribute through the default policy provider and inspects the resulting policy.
 */
#:package xunit.v3@3.2.2
#:project ../src
#:property PublishAot=false
using System.Text.Json;
using LORDELIX.Permissions.Authorization;
using LORDELIX.Permissions.Authorization.Policies;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Authorization.Infrastructure;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Xunit;

public class JobTests
{
    [Fact]
    public async Task AuthorizeResultWritesItsFourFields()
    {
        // Logging and MVC core supply the services the result needs when it executes, and the
        // MemoryStream body lets the written bytes be read back.
        var http = new DefaultHttpContext
        {
            RequestServices = new ServiceCollection().AddLogging().AddMvcCore().Services.BuildServiceProvider(),
            Response = { Body = new MemoryStream() },
        };
        await new AuthorizeResult(401, "Unauthorized").ExecuteResultAsync(new ActionContext(http, new RouteData(), new ActionDescriptor()));

        var body = JsonDocument.Parse(((MemoryStream)http.Response.Body).ToArray()).RootElement;
        // Assert.Equal compares sequences in order, so a change in property order also fails the
        // test.
        Assert.Equal(["code", "message", "operationTime", "data"], body.EnumerateObject().Select(p => p.Name));
        // The result was built without a third argument, so data must serialize as JSON null.
        Assert.Equal(JsonValueKind.Null, body.GetProperty("data").ValueKind);
        await Assert.ThrowsAsync<ArgumentNullException>(() => new AuthorizeResult(200, "OK").ExecuteResultAsync(null!));
    }

    [Fact]
    public async Task JwtAuthorizeAttributeTakesTheDefaultPolicy()
    {
        var provider = new DefaultAuthorizationPolicyProvider(Options.Create(new AuthorizationOptions()));
        var policy = await AuthorizationPolicy.CombineAsync(provider, [new JwtAuthorizeAttribute()]);

        // A lone DenyAnonymousAuthorizationRequirement is the default policy, so the attribute
        // adds no roles or named policy.
        Assert.IsType<DenyAnonymousAuthorizationRequirement>(Assert.Single(policy!.Requirements));
        // No schemes means the default authentication scheme applies.
        Assert.Empty(policy.AuthenticationSchemes);
    }
}
