/*
 * Drives the questionnaire controllers directly: a category holds groups, a group holds questions,
 * and a question holds answers, each made for a company with two languages. Each item gets one row
 * per language under one shared id. A list is read per language, and PutData on one language's row
 * changes only that row but returns the shared id. Deletes go downward: a category cannot be
 * deleted while it has a group, and deleting the group takes its questions and answers with it.
 * The second test shows that moving a question or answer swaps it with its neighbour in every
 * language.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlteLor.Modules.CyroRen.Services.Controllers;
using AlteLor.Modules.CyroRen.TransferObjects;
using Xunit;

namespace AlteLor.Modules.Tests
{
    public class QuestionnaireTests : CyroRenSite
    {
        [Fact]
        public void QuestionnaireIsBuiltWithOneRowPerCompanyLanguageAndDeletedDownwards()
        {
            var company = NewCompany("en-US", "de-DE");
            var categoryId = Read<Guid>(Controller<QuestionCategoryController>().PutData(company, Body(new { CategoryName = "Skills" })));
            var groupId = Read<Guid>(Controller<QuestionGroupController>().PutData(company, Body(new { QuestionCategoryId = categoryId, GroupName = "Languages", IsActive = true })));
            // Answer type 2 reads back below as "(checkbox)".
            var questionId = Read<Guid>(Controller<ApplicationQuestionController>().PutData(company, Body(new { QuestionGroupId = groupId, AnswerTypeId = 2, Question = "Which?", IsActive = true })));
            Controller<ApplicationAnswerController>().PutData(company, Body(new { ApplicationQuestionId = questionId, Answer = "French", Rating = 3, IsActive = true }));

            // The question was created without a language, yet the German list already holds one
            // row for it.
            var german = Read<List<ApplicationQuestionDto>>(Controller<ApplicationQuestionController>().GetList(groupId, "de-DE")).Single();
            german.Question = "Welche?";
            // Sending the German row back updates that row only and returns the shared question
            // id, not the row's own Id.
            Assert.Equal(questionId, Read<Guid>(Controller<ApplicationQuestionController>().PutData(company, Body(german))));

            var english = Read<List<ApplicationQuestionDto>>(Controller<ApplicationQuestionController>().GetList(groupId, "en-US")).Single();
            Assert.Equal("Skills", Read<List<QuestionCategoryDto>>(Controller<QuestionCategoryController>().GetList(company)).Single().CategoryName);
            Assert.Equal(groupId, Read<QuestionGroupDto>(Controller<QuestionGroupController>().GetQuestionGroup(groupId, "de-DE")).QuestionGroupId);
            // English keeps "Which?" after the German edit, and the answer made once is listed
            // under it.
            Assert.Equal(new[] { "Which?", "(checkbox)", "French" }, new[] { english.Question, english.AnswerType, english.ApplicationAnswers.Single().Answer });
            Assert.Equal("Welche?", Read<ApplicationQuestionDto>(Controller<ApplicationQuestionController>().GetApplicationQuestion(german.Id.Value)).Question);
            Assert.Equal(new[] { 1, 2, 3 }, Read<List<KeyValuePair<string, int>>>(Controller<ListController>().GetApplicationAnswerTypes()).Select(t => t.Value));

            // Delete answers false while the category still holds a group, and nothing is removed.
            Assert.False(Read<bool>(Controller<QuestionCategoryController>().Delete(categoryId)));
            // Deleting the group removes its questions in every language along with their answers.
            Assert.True(Read<bool>(Controller<QuestionGroupController>().Delete(groupId)));
            Assert.Empty(Read<List<ApplicationAnswerDto>>(Controller<ApplicationAnswerController>().GetList(questionId, "en-US")));
            Assert.Empty(Read<List<ApplicationQuestionDto>>(Controller<ApplicationQuestionController>().GetList(groupId, "de-DE")));
            Assert.True(Read<bool>(Controller<QuestionCategoryController>().Delete(categoryId)));
            // Once the group is gone, the category deletes, and reading it back gives null.
            Assert.Null(Read<QuestionCategoryDto>(Controller<QuestionCategoryController>().GetQuestionCategory(categoryId)));
        }

        [Fact]
        public void MoveUpAndDownSwapsWithTheNeighbourInEveryLanguage()
        {
            var company = NewCompany("en-US", "de-DE");
            var categoryId = Read<Guid>(Controller<QuestionCategoryController>().PutData(company, Body(new { CategoryName = "C" })));
            var groupId = Read<Guid>(Controller<QuestionGroupController>().PutData(company, Body(new { QuestionCategoryId = categoryId, GroupName = "G" })));
            // Three questions are created in the order A, B, C, and two answers, 1 and 2, are
            // added to the first question.
            var q = new[] { "A", "B", "C" }.Select(text => Read<Guid>(Controller<ApplicationQuestionController>().PutData(company, Body(new { QuestionGroupId = groupId, AnswerTypeId = 1, Question = text })))).ToArray();
            var a = new[] { "1", "2" }.Select(text => Read<Guid>(Controller<ApplicationAnswerController>().PutData(company, Body(new { ApplicationQuestionId = q[0], Answer = text })))).ToArray();

            // Each lambda joins the texts in list order, so an order compares as a short string
            // such as "ACB".
            Func<string, string> questions = language => string.Concat(Read<List<ApplicationQuestionDto>>(Controller<ApplicationQuestionController>().GetList(groupId, language)).Select(x => x.Question));
            Func<string, string> answers = language => string.Concat(Read<List<ApplicationAnswerDto>>(Controller<ApplicationAnswerController>().GetList(q[0], language)).Select(x => x.Answer));
            Assert.Equal("ABC", questions("de-DE"));

            // true moves up one place and returns the moved id: C swaps with B, so ABC becomes
            // ACB.
            Assert.Equal(q[2], Read<Guid>(Controller<ApplicationQuestionController>().PutMoveData(true, Body(new { ApplicationQuestionId = q[2] }))));
            Assert.Equal("ACB", questions("en-US"));
            // A moves down: ACB becomes CAB. C then moves up while first, and B moves down while
            // last; both leave CAB unchanged.
            Controller<ApplicationQuestionController>().PutMoveData(false, Body(new { ApplicationQuestionId = q[0] }));
            Controller<ApplicationQuestionController>().PutMoveData(true, Body(new { ApplicationQuestionId = q[2] }));
            Controller<ApplicationQuestionController>().PutMoveData(false, Body(new { ApplicationQuestionId = q[1] }));
            Assert.Equal("CAB", questions("en-US"));
            Assert.Equal("CAB", questions("de-DE"));

            // Answer 2 moves up to give "21", then back down to give "12"; both languages follow
            // each swap.
            Assert.Equal(a[1], Read<Guid>(Controller<ApplicationAnswerController>().PutMoveData(true, Body(new { ApplicationAnswerId = a[1] }))));
            Assert.Equal("21", answers("de-DE"));
            Controller<ApplicationAnswerController>().PutMoveData(false, Body(new { ApplicationAnswerId = a[1] }));
            Assert.Equal("12", answers("en-US"));
            Assert.Equal("12", answers("de-DE"));
        }
    }
}
