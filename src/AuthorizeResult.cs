/*
 * Builds a JSON response from a code, message and optional data, stamped when constructed; the
 * fields are only packed into the serialized body when the result executes.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;

namespace LORDELIX.Permissions.Authorization
{
    public class AuthorizeResult : JsonResult
    {
        public int Code { get; }
        public string Message { get;  }
        public object Data { get;  }
        public DateTime OperationTime { get; }
        public AuthorizeResult(int code, string message, object data = null) 
            : base(null)
        {
            this.Code = code;
            this.Message = message;
            this.Data = data;
            // Local server time, taken when the result is created, not when it is written.
            this.OperationTime = DateTime.Now;
        }

        public override Task ExecuteResultAsync(ActionContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            // Value is set only here, replacing the null given to the base constructor before
            // serialization.
            this.Value = new
            {
                this.Code,
                this.Message,
                this.OperationTime,
                this.Data,
            };
            return base.ExecuteResultAsync(context);
        }
    }
}
