using Microsoft.AspNetCore.Authorization;

namespace LORDELIX.Permissions.Authorization.Policies
{
    /// <summary>
    /// JWT Bearer认证特性。
    /// 可作用于 Controller 或 Function 上，要求请求已通过认证。
    /// 必须先在 AddAuthentication(opt => opt.DefaultScheme = JwtBearerDefaults.AuthenticationScheme)
    /// 中完成配置后，该特性才按 JWT Bearer 认证生效。
    /// </summary>
    public class JwtAuthorizeAttribute : AuthorizeAttribute
    {
        /// <summary>
        /// Sets no Policy, Roles or AuthenticationSchemes, so the default scheme and default policy
        /// decide who is authenticated.
        /// </summary>
        public JwtAuthorizeAttribute()
            : base()
        {
        }
    }
}
