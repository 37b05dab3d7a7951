/*
 * Groups validators so that one target can be checked by all of them and the outcome read as a
 * whole. Validators are added with RegistValidator. Each Validate call runs every one in
 * registration order. The result properties read each validator's current ValidationResult instead
 * of a stored copy. Most methods return the instance so calls can be chained, and Reset gives each
 * validator a fresh result before reuse.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using cylerel.validation;
using cylerel.config;

namespace cylerel.validation
{
    public class Validation
    {
        private List<Validator> _ValidatorList = new List<Validator>();

        /// <summary>
        /// 注册Validator，支持逐个注册，可链结
        /// </summary>
        /// <param name="validator">目标Validator实例</param>
        /// <returns>当前的Validation实例</returns>
        public Validation RegistValidator(Validator validator)
        {
            // Null is rejected here, so the loops below can call each validator without a check.
            if (validator == null) throw new ArgumentNullException("Validator validator, 未实例化！");
            _ValidatorList.Add(validator);
            return this;
        }

        /// <summary>
        /// 根据ID获取 Validator
        /// </summary>
        /// <param name="index">索引号</param>
        /// <returns>Validator</returns>
        public Validator GetRegistValidator(int index)
        {
            if (index < 0 || index >= _ValidatorList.Count) throw new ArgumentException("int index, 无效的索引号！");
            return _ValidatorList[index];
        }

        /// <summary>
        /// 指定要验证的对象
        /// </summary>
        /// <param name="target">要验证的对象</param>
        /// <returns>当前的Validation实例</returns>
        public Validation Validate(object target)
        {
            // Every validator runs, even after one has failed.
            foreach (Validator validator in _ValidatorList)
            {
                validator.Validate(target);
            }
            return this;
        }

        /// <summary>
        /// 开始验证
        /// </summary>
        /// <returns>当前的Validation实例</returns>
        public Validation Validate()
        {
            foreach (Validator validator in _ValidatorList)
            {
                  validator.Validate();
            }
            return this;
        }

        /// <summary>
        /// 判断是否验证成功，验证通过返回TRUE, 否则返回FALSE。
        /// </summary>
        public bool IsSuccessful
        {
            get
            {
                // True when no validator reports failure; with no validators registered it is
                // true.
                return _ValidatorList.Where(item => !item.ValidationResult.IsSuccessful).Count() == 0;
            }
        }


        /// <summary>
        /// 获取全部验证结果，包含成功与失败的，列表中每一个ValidationResult代表一个Validator的验证结果
        /// </summary>
        public List<ValidationResult> AllResult
        {
            get
            {
                List<ValidationResult> lst = new List<ValidationResult>();
                // One entry per validator, in registration order.
                _ValidatorList.ForEach(item => lst.Add(item.ValidationResult));
                return lst;
            }
        }

        /// <summary>
        /// 获取失败验证结果（同FailResult）
        /// </summary>
        public List<ValidationResult> Result
        {
            get
            {
                return FailResult;
            }
        }

        /// <summary>
        /// 获取失败验证结果，每个失败的Validator的验证结果
        /// </summary>
        public List<ValidationResult> FailResult
        {
            get
            {
                // Rebuilt on every read, so FailMessage and FailMessageInLine each run the filter
                // again.
                return AllResult.Where(item => !item.IsSuccessful).ToList<ValidationResult>();
            }
        }

        /// <summary>
        /// 设置Tag
        /// </summary>
        /// <param name="tag">名称</param>
        /// <returns>当前的Validation实例</returns>
        public Validation SetTag(string tag)
        {
            // Overwrites the tag of every validator; the tag is the first message parameter in the
            // validators shown.
            _ValidatorList.ForEach(item => item.Tag = tag);
            return this;
        }

        /// <summary>
        /// 返回每条一行显示的错误信息
        /// </summary>
        public string FailMessage
        {
            get
            {
                string s = "";
                // Each message ends with a newline, including the last; an empty string means no
                // failures.
                FailResult.ForEach(item => s += item.Message + Environment.NewLine);
                return s;
            }
        }

        /// <summary>
        /// 返回逗号分隔的一行显示的错误信息
        /// </summary>
        public string FailMessageInLine
        {
            get
            {
                string s = "";
                // The comma after the last message is kept.
                FailResult.ForEach(item => s += item.Message + ",");
                return s;
            }
        }

        public Validation Reset()
        {
            // Results are replaced, not cleared, so lists obtained earlier from AllResult still
            // hold the old result objects.
            _ValidatorList.ForEach(item => item.ValidationResult = new ValidationResult());
            return this;
        }
    }
}
